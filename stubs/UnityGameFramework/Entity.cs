// Stand-in for UnityGameFramework.Runtime's Entity, EntityLogic, entity group helpers and entity event args (replacement for UnityGameFramework).
using System;
using GameFramework;
using GameFramework.Entity;
using GameFramework.Event;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The entity on a shown instance: id, asset, group, its logic; Handle is its GameObject.
    /// </summary>
    public sealed class Entity : MonoBehaviour, IEntity
    {
        private int m_Id;
        private string m_EntityAssetName;
        private IEntityGroup m_EntityGroup;
        private EntityLogic m_EntityLogic;

        public int Id
        {
            get { return m_Id; }
        }

        public string EntityAssetName
        {
            get { return m_EntityAssetName; }
        }

        public object Handle
        {
            get { return gameObject; }
        }

        public IEntityGroup EntityGroup
        {
            get { return m_EntityGroup; }
        }

        public EntityLogic Logic
        {
            get { return m_EntityLogic; }
        }

        /// <summary>
        /// Sets the entity's identity and its logic of the given type (added if missing; another logic type
        /// is replaced). The logic's OnInit runs only for a logic not initialised before.
        /// </summary>
        internal void OnInit(int entityId, string entityAssetName, IEntityGroup entityGroup, Type entityLogicType, object userData)
        {
            m_Id = entityId;
            m_EntityAssetName = entityAssetName;
            m_EntityGroup = entityGroup;
            if (m_EntityLogic != null && m_EntityLogic.GetType() != entityLogicType)
            {
                DestroyImmediate(m_EntityLogic);
                m_EntityLogic = null;
            }
            if (m_EntityLogic == null)
            {
                m_EntityLogic = gameObject.GetComponent(entityLogicType) as EntityLogic;
                if (m_EntityLogic == null)
                {
                    m_EntityLogic = gameObject.AddComponent(entityLogicType) as EntityLogic;
                }
            }
            if (!m_EntityLogic.Initialized)
            {
                m_EntityLogic.Initialized = true;
                m_EntityLogic.InternalInit(userData);
            }
        }
    }

    public abstract class EntityLogic : MonoBehaviour
    {
        private Entity m_Entity;
        private Transform m_CachedTransform;
        private int m_OriginalLayer;
        private Transform m_OriginalTransform;

        internal bool Initialized { get; set; }

        public Entity Entity
        {
            get
            {
                if (m_Entity == null)
                {
                    m_Entity = GetComponent<Entity>();
                }
                return m_Entity;
            }
        }

        public bool Available { get; private set; }

        public bool Visible
        {
            get { return Available && gameObject.activeSelf; }
            // A value set while the logic is not available is dropped here without any log; the
            // framework logs a warning in that case and then returns.
            set
            {
                if (Available && gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }

        public Transform CachedTransform
        {
            get { return m_CachedTransform; }
        }

        protected virtual void OnInit(object userData)
        {
            m_CachedTransform = transform;
            m_Entity = GetComponent<Entity>();
            m_OriginalLayer = gameObject.layer;
            m_OriginalTransform = m_CachedTransform.parent;
        }

        protected virtual void OnShow(object userData)
        {
            Available = true;
            Visible = true;
        }

        protected virtual void OnHide(object userData)
        {
            if (this == null)
            {
                return;
            }
            // Only this GameObject's own layer is restored here, while the framework restores the
            // original layer on all of its children as well.
            gameObject.layer = m_OriginalLayer;
            Visible = false;
            Available = false;
        }

        protected virtual void OnAttached(EntityLogic childEntity, Transform parentTransform, object userData)
        {
        }

        protected virtual void OnDetached(EntityLogic childEntity, object userData)
        {
        }

        protected virtual void OnAttachTo(EntityLogic parentEntity, Transform parentTransform, object userData)
        {
            CachedTransform.SetParent(parentTransform);
        }

        protected virtual void OnDetachFrom(EntityLogic parentEntity, object userData)
        {
            if (this == null)
            {
                return;
            }
            CachedTransform.SetParent(m_OriginalTransform);
        }

        protected virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        internal void InternalInit(object userData) { OnInit(userData); }

        internal void InternalShow(object userData) { OnShow(userData); }

        internal void InternalHide(object userData) { OnHide(userData); }

        internal void InternalAttached(EntityLogic child, Transform parentTransform, object userData) { OnAttached(child, parentTransform, userData); }

        internal void InternalDetached(EntityLogic child, object userData) { OnDetached(child, userData); }

        internal void InternalAttachTo(EntityLogic parent, Transform parentTransform, object userData) { OnAttachTo(parent, parentTransform, userData); }

        internal void InternalDetachFrom(EntityLogic parent, object userData) { OnDetachFrom(parent, userData); }

        internal void InternalUpdate(float elapseSeconds, float realElapseSeconds) { OnUpdate(elapseSeconds, realElapseSeconds); }
    }

    /// <summary>
    /// The object under which an entity group's instances are kept.
    /// </summary>
    public abstract class EntityGroupHelperBase : MonoBehaviour, IEntityGroupHelper
    {
    }

    public class DefaultEntityGroupHelper : EntityGroupHelperBase
    {
    }

    public sealed class ShowEntitySuccessEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntitySuccessEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }

        public Type EntityLogicType { get; private set; }

        public Entity Entity { get; private set; }

        public float Duration { get; private set; }

        public object UserData { get; private set; }

        public static ShowEntitySuccessEventArgs Create(Entity entity, Type entityLogicType, float duration, object userData)
        {
            ShowEntitySuccessEventArgs e = ReferencePool.Acquire<ShowEntitySuccessEventArgs>();
            e.Entity = entity;
            e.EntityLogicType = entityLogicType;
            e.Duration = duration;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            Entity = null;
            EntityLogicType = null;
            Duration = 0f;
            UserData = null;
        }
    }

    public sealed class ShowEntityFailureEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(ShowEntityFailureEventArgs).GetHashCode();

        public override int Id
        {
            get { return EventId; }
        }

        public int EntityId { get; private set; }

        public Type EntityLogicType { get; private set; }

        public string EntityAssetName { get; private set; }

        public string EntityGroupName { get; private set; }

        public string ErrorMessage { get; private set; }

        public object UserData { get; private set; }

        public static ShowEntityFailureEventArgs Create(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, string errorMessage, object userData)
        {
            ShowEntityFailureEventArgs e = ReferencePool.Acquire<ShowEntityFailureEventArgs>();
            e.EntityId = entityId;
            e.EntityLogicType = entityLogicType;
            e.EntityAssetName = entityAssetName;
            e.EntityGroupName = entityGroupName;
            e.ErrorMessage = errorMessage;
            e.UserData = userData;
            return e;
        }

        public override void Clear()
        {
            EntityId = 0;
            EntityLogicType = null;
            EntityAssetName = null;
            EntityGroupName = null;
            ErrorMessage = null;
            UserData = null;
        }
    }
}
