using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    /// <summary>
    /// A consumer with its own switch: the consumer sits on the switch's line.
    /// </summary>
    [RequireComponent(typeof(ElectricSwitchComponent))]
    [RequireComponent(typeof(ElectricConsumerComponent))]
    public class ElectricSwitchableConsumerComponent : MonoBehaviour
    {
        public ElectricConsumerComponent ElectricConsumer { get; private set; }
        public ElectricSwitchComponent ElectricSwitch { get; private set; }

        private void Awake()
        {
            ElectricSwitch = GetComponent<ElectricSwitchComponent>();
            ElectricConsumer = GetComponent<ElectricConsumerComponent>();
            ElectricConsumer.ConnectTo(ElectricSwitch);
        }
    }
}
