/*
 * Maps a device test score or a direct choice to one of three quality levels and applies it: the
 * level's numeric value becomes the global shader LOD cap, shadows are turned off, and a data-less
 * QualityChangeEventArgs is fired so listeners can react. Start looks up the framework's event
 * component, which UpdateQuality needs before any level is applied.
 */
using Game.Runtime;
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.ObjectPool;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
        public class QualityChangeEventArgs : GameEventArgs
        {

                /// <summary>
                /// The event id is the hash code of this type, shared by every instance.
                /// </summary>
                public static readonly int EventId = typeof(QualityChangeEventArgs).GetHashCode();

                public QualityChangeEventArgs()
                {
                }

                public override int Id
                {
                        get
                        {
                                return EventId;
                        }
                }

                public override void Clear()
                {
                }

                /// <summary>
                /// Carries no data, so Fill only returns the instance for passing into Fire.
                /// </summary>
                public QualityChangeEventArgs Fill()
                {
                        return this;
                }
        }

        public class QualitySettingComponent : UnityGameFramework.Runtime.GameFrameworkComponent
        {

                private float _testScore = 0f;
                private UnityGameFramework.Runtime.EventComponent m_EventComponent = null;

                /// <summary>
                /// Values double as Shader.globalMaximumLOD: LOW caps shaders at LOD 100, HIGH at
                /// 300.
                /// </summary>
                public enum Quality
                {
                        LOW = 100,
                        MIDDLE = 200,
                        HIGH = 300,
                }

                [HideInInspector]
                public Quality quality = Quality.HIGH;
                /// <summary>
                /// Score thresholds: below 65 is LOW, 65 through 70 inclusive is MIDDLE, above 70
                /// is HIGH.
                /// </summary>
                private float[] QualityRegion = new float[] { 65, 70 };

                protected override void Awake()
                {
                        base.Awake();
                }

                void Start()
                {
                        UnityGameFramework.Runtime.BaseComponent baseComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.BaseComponent>();
                        // If either lookup fails Start returns early and m_EventComponent stays
                        // null.
                        if (baseComponent == null)
                        {
                                return;
                        }

                        m_EventComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<UnityGameFramework.Runtime.EventComponent>();
                        if (m_EventComponent == null)
                        {
                                return;
                        }
                }

                public float TestScore
                {
                        set
                        {
                                _testScore = value;
                                // A score of 68 gives MIDDLE and LOD 200; NaN fails both
                                // comparisons and falls through to HIGH.
                                if (_testScore < QualityRegion[0])
                                {
                                        quality = Quality.LOW;
                                }
                                else if (_testScore >= QualityRegion[0] && _testScore <= QualityRegion[1])
                                {
                                        quality = Quality.MIDDLE;
                                }
                                else
                                {
                                        quality = Quality.HIGH;
                                }
                                UpdateQuality();
                        }
                        get
                        {
                                return _testScore;
                        }
                }

                /// <summary>
                /// Sets a level directly, bypassing the score thresholds; _testScore is left
                /// unchanged.
                /// </summary>
                public void SetQuality(Quality quality)
                {
                        this.quality = quality;
                        UpdateQuality();
                }

                private void UpdateQuality()
                {
                        Shader.globalMaximumLOD = (int)quality;
                        // Shadows are disabled at every quality level, not only LOW.
                        QualitySettings.shadowDistance = 0f;
                        QualitySettings.shadowCascades = 0;
                        // Fires on every call, even when the level is unchanged.
                        m_EventComponent.Fire(this, ReferencePool.Acquire<QualityChangeEventArgs>().Fill());
                }
        }
}
