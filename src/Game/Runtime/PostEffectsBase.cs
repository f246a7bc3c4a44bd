using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    /// <summary>
    /// Base of the camera effects that follow the quality setting: Start finds the camera and
    /// listens for QualityChangeEventArgs until the effect is destroyed.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class PostEffectsBase : MonoBehaviour
    {
        protected Camera _camera;

        protected void Start()
        {
            _camera = GetComponent<Camera>();
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            if (eventComponent != null && !eventComponent.Check(QualityChangeEventArgs.EventId, OnQualityChange))
            {
                eventComponent.Subscribe(QualityChangeEventArgs.EventId, OnQualityChange);
            }
        }

        public virtual void OnQualityChange(object sender, GameEventArgs e)
        {
        }

        protected virtual void OnDestroy()
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            if (eventComponent != null)
            {
                eventComponent.Unsubscribe(QualityChangeEventArgs.EventId, OnQualityChange);
            }
        }
    }
}
