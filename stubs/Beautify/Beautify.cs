// Stand-in for the Beautify image effect (the package is absent).
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
    }
}
