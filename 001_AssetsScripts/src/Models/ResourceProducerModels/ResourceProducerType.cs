/*
 * Kinds of resource producer: Tree, WoodLogs or Stone.
 */
namespace Assets.Scripts.Models.ResourceProducerModels
{
    public enum ResourceProducerType
    {
        Tree,
        WoodLogs,
        Stone
    }
}
