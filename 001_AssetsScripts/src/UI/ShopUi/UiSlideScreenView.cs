using System.Collections.Generic;
using Assets.Scripts.UI.GameUi.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.ShopUi
{
    /// <summary>
    /// A shop screen whose slots are shown a page at a time, turned with the next and previous
    /// buttons.
    /// </summary>
    public class UiSlideScreenView : UiBaseWidget
    {
        public int SlotsPerPage = 6;
        public UIGrid SlotsGrid;
        public UILabel PageLabel;
        public GameObject NextPageButton;
        public GameObject PrevPageButton;

        private readonly List<GameObject> _slots = new List<GameObject>();
        private int _page;

        private int PagesCount
        {
            get { return Mathf.Max(1, (_slots.Count + SlotsPerPage - 1) / SlotsPerPage); }
        }

        public void AddSlot(GameObject slot)
        {
            slot.transform.parent = SlotsGrid.transform;
            _slots.Add(slot);
        }

        /// <summary>
        /// Call once all slots are added; opens the first page.
        /// </summary>
        public void InitPageSelector()
        {
            UIEventListener.Get(NextPageButton).onClick = go => ShowPage(_page + 1);
            UIEventListener.Get(PrevPageButton).onClick = go => ShowPage(_page - 1);
            ShowPage(0);
        }

        private void ShowPage(int page)
        {
            _page = Mathf.Clamp(page, 0, PagesCount - 1);
            for (int i = 0; i < _slots.Count; i++)
            {
                _slots[i].SetActive(i / SlotsPerPage == _page);
            }
            PageLabel.text = (_page + 1) + "/" + PagesCount;
            NextPageButton.SetActive(_page < PagesCount - 1);
            PrevPageButton.SetActive(_page > 0);
            SlotsGrid.Reposition();
        }
    }
}
