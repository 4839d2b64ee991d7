/*
 * Adds an on/off power line to the station panel, read on each refresh from the component bound by
 * SetDataContext.
 */
using Assets.Scripts.Models.Interactive.Electricity.Base;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Also shows whether the oven's line gives it power.
    /// </summary>
    public class ElectricOvenPanel : UiItemConvertPanel
    {
        public UILabel PowerLabel;

        private ElectricSwitchableConsumerComponent _component;

        public void SetDataContext(ElectricSwitchableConsumerComponent component)
        {
            _component = component;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Until a component is bound, the power label keeps whatever text it had.
            if (_component != null)
            {
                PowerLabel.text = Localization.Get(_component.ElectricConsumer.State ? "ui-power_on" : "ui-power_off");
            }
        }
    }
}
