using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Base of the game's component wrappers.
    /// </summary>
    public class BaseWraper : MonoBehaviour
    {
    }
}
