// Stand-in for NGUI's UIGrid (the NGUI package is absent).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Cells per row (or column when vertical) before wrapping; 0 means one line.</summary>
    public int maxPerLine;

    private bool _repositionNow;

    /// <summary>Setting it lays the children out on the next Update.</summary>
    public bool repositionNow
    {
        get { return _repositionNow; }
        set { _repositionNow = value; }
    }

    /// <summary>Places the active children in cells, in child order, from the grid's origin.</summary>
    public virtual void Reposition()
    {
        Transform grid = transform;
        int index = 0;
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            Vector3 position = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * cell, cellHeight * -line, child.localPosition.z)
                : new Vector3(cellWidth * line, cellHeight * -cell, child.localPosition.z);
            child.localPosition = position;
            index++;
        }
    }

    private void Update()
    {
        if (!_repositionNow)
            return;
        _repositionNow = false;
        Reposition();
    }
}
