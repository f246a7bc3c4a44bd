using UnityEngine;

namespace Game.Runtime
{
    public static class YieldHelper
    {
        /// <summary>
        /// One shared instance; coroutines yield it without allocating a new one each time.
        /// </summary>
        public static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
    }
}
