/*
 * Base for scene objects that take part in an electric system. It holds a part type derived from
 * an item's electric part string, and its Init is an empty hook for subclasses.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    public class ElectricitySystemPart : BaseSceneObject
    {
        public ElectricPartType ElectricPartType { get; protected set; }

        public void  SetPartTypeByItem(ItemBase item)
        {
            // These are substring checks in a fixed order. "switchable_consumer" also contains
            // both "consumer" and "switch", so it is tested first. A string that matches none of
            // the checks leaves the type unchanged.
            if (item.ElectricPartType.Contains("switchable_consumer"))
                ElectricPartType = ElectricPartType.SwitchableConsumer;
            else if (item.ElectricPartType.Contains("ecu"))
                ElectricPartType = ElectricPartType.Ecu;
            else if (item.ElectricPartType.Contains("consumer"))
                ElectricPartType = ElectricPartType.Consumer;
            else if (item.ElectricPartType.Contains("fuel_tank"))
                ElectricPartType = ElectricPartType.FuelTank;
            else if (item.ElectricPartType.Contains("switch"))
                ElectricPartType = ElectricPartType.Switch;
            else if (item.ElectricPartType.Contains("generator"))
                ElectricPartType = ElectricPartType.Generator;
        }

        public virtual void Init(GameManager gameManager,ItemBase item)
        {
            
        }
    }
}
