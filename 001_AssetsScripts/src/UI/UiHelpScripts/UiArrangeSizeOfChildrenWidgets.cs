using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// While enabled, shares the width of the widget on its object out evenly among the active
    /// child widgets, laid side by side from the left edge.
    /// </summary>
    public class UiArrangeSizeOfChildrenWidgets : MonoBehaviour
    {
        private void Update()
        {
            var container = GetComponent<UIWidget>();
            var widgets = new List<UIWidget>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var widget = transform.GetChild(i).GetComponent<UIWidget>();
                if (widget != null && widget.gameObject.activeSelf)
                {
                    widgets.Add(widget);
                }
            }

            if (widgets.Count == 0)
            {
                return;
            }

            int width = container.width / widgets.Count;
            for (int i = 0; i < widgets.Count; i++)
            {
                widgets[i].width = width;
                Vector3 position = widgets[i].transform.localPosition;
                position.x = -container.width / 2f + width * (i + 0.5f);
                widgets[i].transform.localPosition = position;
            }
        }
    }
}
