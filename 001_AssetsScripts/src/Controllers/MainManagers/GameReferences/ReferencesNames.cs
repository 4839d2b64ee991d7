namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    /// <summary>
    /// The reference texts, each loaded from Resources/References/&lt;name&gt;.
    /// </summary>
    public enum ReferencesNames
    {
        Items,
        PlayerStats,
        MoneyShop,
        ProducerTemplates,
        Recipes,
        PlantsData,
        BaseBuildings,
        Animals,
        GameSettingsPresets,
        GameWorldTimeData,
        CommonParameters,
        SaveGameTest
    }
}
