/*
 * Shows one bonus day: its number, its gift and, depending on its state, either the take button or
 * the taken mark. StartGetBonusAnimation swaps the two and plays a DOTween scale punch on the
 * mark.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// The panel of one bonus day. Only the day takeable now shows its button.
    /// </summary>
    public class DailyBonusController : MonoBehaviour
    {
        public UILabel DayLabel;
        public UILabel GiftLabel;
        public GameObject GetBonusButton;
        public GameObject TakedMark;

        public void Init(DailyBonusModel model)
        {
            DayLabel.text = model.Day.ToString();
            GiftLabel.text = model.Gift.ToString();
            // A Later day shows neither the button nor the mark.
            GetBonusButton.SetActive(model.State == DailyBonusState.Now);
            TakedMark.SetActive(model.State == DailyBonusState.Taked);
        }

        public void StartGetBonusAnimation()
        {
            GetBonusButton.SetActive(false);
            TakedMark.SetActive(true);
            // A punch of 0.3 over 0.5 s bounces the mark's scale and returns it to its original
            // size.
            TakedMark.transform.DOPunchScale(Vector3.one * 0.3f, 0.5f);
        }
    }
}
