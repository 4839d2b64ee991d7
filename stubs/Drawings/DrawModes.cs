// Stand-in for the Drawings.DrawModes namespace the item controllers import (its origin is absent; nothing from it is used).
namespace Drawings.DrawModes
{
    /// <summary>Holds the namespace in the compiled stand-ins: a namespace with no type is not exported.</summary>
    internal static class DrawModesNamespace
    {
    }
}
