/*
 * A fuel tank part. Init registers it with the level's electricity manager, TryGetFuelCells hands
 * out cells all or nothing, and OnDestroy detaches it from its control unit and the manager.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    /// <summary>
    /// Holds up to MaxFuelAmount fuel cells that its control unit draws one at a time.
    /// </summary>
    public class FuelTankInteractive : ElectricitySystemPart
    {
        public int MaxFuelAmount;
        public int CurrentFuelCellsAmount;

        public ElectricalControlUnitInteractive ParentEcu { get; set; }

        private GameManager _gameManager;

        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            _gameManager.LevelManager.ElectricityManager.FuelTanks.Add(this);
        }

        public bool TryGetFuelCells(int cellsCount)
        {
            // With 3 cells, asking for 5 returns false and keeps all 3, while asking for 2 leaves
            // 1; a request of zero always succeeds.
            if (CurrentFuelCellsAmount < cellsCount)
            {
                return false;
            }
            CurrentFuelCellsAmount -= cellsCount;
            return true;
        }

        private void OnDestroy()
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveFuelTank(this);
            }
            // These checks let a tank destroyed before Init, or after the manager is gone, skip
            // deregistration.
            if (_gameManager != null && _gameManager.LevelManager.ElectricityManager != null)
            {
                _gameManager.LevelManager.ElectricityManager.FuelTanks.Remove(this);
            }
        }
    }
}
