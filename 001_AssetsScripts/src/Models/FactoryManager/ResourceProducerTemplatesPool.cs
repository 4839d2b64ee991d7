using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.ResourceProducerModels;

namespace Assets.Scripts.Models.FactoryManager
{
    /// <summary>
    /// Finds the producer template loaded by ModelsData under the producer type's name.
    /// </summary>
    public static class ResourceProducerTemplatesPool
    {
        public static ProducerTemplate GetTemplate(ResourceProducerType type)
        {
            return ModelsData.ProducerTemplates[type.ToString()];
        }
    }
}
