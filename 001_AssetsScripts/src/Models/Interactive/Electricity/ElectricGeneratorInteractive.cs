/*
 * A generator part that registers itself in the level's electricity manager on Init. When
 * destroyed, it detaches from its control unit and leaves the manager's list.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    /// <summary>
    /// Produces Power while its control unit runs it, burning FuelConsumption fuel cells an hour.
    /// </summary>
    public class ElectricGeneratorInteractive : ElectricitySystemPart
    {
        public float Power;
        public float FuelConsumption;

        /// <summary>
        /// IsWorking and ParentEcu are set from outside; nothing in this class changes them.
        /// </summary>
        public bool IsWorking { get; set; }
        public ElectricalControlUnitInteractive ParentEcu { get; set; }

        private GameManager _gameManager;

        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            _gameManager.LevelManager.ElectricityManager.Generators.Add(this);
        }

        private void OnDestroy()
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveGenerator(this);
            }
            // These checks cover a generator destroyed before Init or after the electricity
            // manager is gone.
            if (_gameManager != null && _gameManager.LevelManager.ElectricityManager != null)
            {
                _gameManager.LevelManager.ElectricityManager.Generators.Remove(this);
            }
        }
    }
}
