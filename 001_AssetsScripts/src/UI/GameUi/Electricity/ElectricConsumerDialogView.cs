/*
 * Dialog bound to one consumer by SetDataContext. It redraws every frame while bound, and each
 * press of the line button moves the consumer on through the scene's lines.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// Shows a consumer's power state, consumption and line; the line button moves it to the next
    /// line of the scene, and past the last one disconnects it.
    /// </summary>
    public class ElectricConsumerDialogView : UiBaseDialogView
    {
        public UILabel StateLabel;
        public UILabel PowerLabel;
        public UILabel LineLabel;
        public GameObject NextLineButton;
        public GameObject CloseButton;

        /// <summary>
        /// Protected, together with the virtual Refresh, so subclasses can show more of the same
        /// consumer.
        /// </summary>
        protected ElectricConsumerComponent Consumer;

        protected override void OnInitialize()
        {
            UIEventListener.Get(NextLineButton).onClick += OnNextLineClicked;
            UIEventListener.Get(CloseButton).onClick += go => AnimatedClose();
        }

        public void SetDataContext(ElectricConsumerComponent consumer)
        {
            Consumer = consumer;
            Refresh();
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            // Nothing is drawn until SetDataContext binds a consumer, because Refresh reads it
            // without a check.
            if (Consumer != null)
            {
                Refresh();
            }
        }

        protected virtual void Refresh()
        {
            StateLabel.text = Localization.Get(Consumer.State ? "ui-power_on" : "ui-power_off");
            PowerLabel.text = Consumer.PowerConsumption.ToString("F0");
            LineLabel.text = Consumer.ConnectedSwitch != null ? Consumer.ConnectedSwitch.LineId : Localization.Get("ui-not_connected");
        }

        private void OnNextLineClicked(GameObject go)
        {
            // Lines follow the order of the manager's Switches values, copied again on each click.
            var lines = new List<ElectricSwitchComponent>(GameManager.LevelManager.ElectricityManager.Switches.Values);
            // A disconnected consumer gives IndexOf -1, so it goes to the first line. With three
            // lines, a consumer on the third gets 3 and is disconnected, and the next click
            // connects it to the first again.
            int next = lines.IndexOf(Consumer.ConnectedSwitch) + 1;
            Consumer.ConnectTo(next < lines.Count ? lines[next] : null);
            Refresh();
        }
    }
}
