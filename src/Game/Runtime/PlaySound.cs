/*
 * Plays a configured sound DeleyTime seconds after each enable, optionally bound to the Entity on
 * the same GameObject, and stops a bound sound when destroyed.
 */
using GameFramework.Sound;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public class PlaySound : MonoBehaviour
    {
        public string AudioName = string.Empty;
        public string Group = string.Empty;

        public float DeleyTime;
        public bool IsLoop;
        public bool IsBindEntity;

        private int id;

        private void Start()
        {
        }

        private void deleyPlay()
        {
            var playParams = new PlaySoundParams
            {
                Loop = IsLoop
            };
            Entity bindEntity = null;
            if (IsBindEntity)
            {
                bindEntity = gameObject.GetComponent<Entity>();
            }
            id = ClientApp.Sound.PlaySound(AssetUtility.GetSoundPath(AudioName), Group, 0, playParams, bindEntity);
        }

        private void OnEnable()
        {
            // Invoke finds the method by its name string, so renaming deleyPlay breaks playback
            // without a compile error.
            Invoke("deleyPlay", DeleyTime);
        }

        private void Update()
        {
        }

        private void OnDestroy()
        {
            // Only the id of the latest play is kept, and unbound sounds are left playing.
            if(id!=0 && IsBindEntity)
            {
                ClientApp.Sound.StopSound(id);
            }
        }
    }
}
