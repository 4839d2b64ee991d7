// Stand-in for Unity's UnityEngine.KeyCode (the engine is not rebuilt).
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        F = 102,
        I = 105,
        Q = 113,
        S = 115,
        W = 119,
        LeftShift = 304,
        Mouse0 = 323
    }
}
