namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// What a hit object is made of; it picks the hit sound and the mining factor.
    /// </summary>
    public enum MaterialType
    {
        None,
        Wood,
        Stone,
        Meat
    }
}
