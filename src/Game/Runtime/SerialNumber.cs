/*
 * Attaches one public integer ID, set from code, to a GameObject.
 */
using UnityEngine;

namespace Game.Runtime
{
    /// <summary>
    /// 批量生成Prefab时，循环内动态赋值。
    /// </summary>
    public class SerialNumber : MonoBehaviour
    {
        public int ID;
    }
}
