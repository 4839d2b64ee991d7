namespace Assets.Scripts.EnumTypes
{
    /// <summary>
    /// Hand animations; each plays the clip of the same name.
    /// </summary>
    public enum HandsAnimationType
    {
        Idle,
        Attack,
        Reload,
        Custom
    }
}
