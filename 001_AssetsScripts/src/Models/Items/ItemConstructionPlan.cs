namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// A plan of a building to be built part by part.
    /// </summary>
    public class ItemConstructionPlan : ItemBase
    {
    }
}
