// Stand-in for UnityGameFramework.Runtime's EntityComponent: entity groups, pooled instances, show/hide/attach (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Entity;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class EntityComponent : GameFrameworkComponent
    {
        private sealed class EntityGroup : IEntityGroup
        {
            public readonly List<Entity> Entities = new List<Entity>();
            public readonly List<Entity> Pool = new List<Entity>();

            public string Name { get; set; }

            /// <summary>
            /// This stub uses only InstanceCapacity. The auto release interval, expire time and
            /// priority are stored but never applied, whereas the framework hands all four to the
            /// group's object pool.
            /// </summary>
            public float InstanceAutoReleaseInterval { get; set; }

            public int InstanceCapacity { get; set; }

            public float InstanceExpireTime { get; set; }

            public int InstancePriority { get; set; }

            public EntityGroupHelperBase HelperBase { get; set; }

            public IEntityGroupHelper Helper
            {
                get { return HelperBase; }
            }

            public IEntity[] GetAllEntities()
            {
                return Entities.ToArray();
            }

            /// <summary>
            /// A hidden instance of the asset kept in the pool, or null.
            /// </summary>
            public Entity Spawn(string entityAssetName)
            {
                Pool.RemoveAll(e => e == null);
                foreach (Entity entity in Pool)
                {
                    if (entity.EntityAssetName == entityAssetName)
                    {
                        Pool.Remove(entity);
                        return entity;
                    }
                }
                return null;
            }

            /// <summary>
            /// Keeps a hidden instance for reuse; beyond the capacity the oldest one is destroyed.
            /// </summary>
            public void Unspawn(Entity entity)
            {
                Pool.Add(entity);
                Pool.RemoveAll(e => e == null);
                // A capacity below 1 still keeps one instance, and pooled instances leave only
                // when the capacity is exceeded, never because they expired.
                while (Pool.Count > Math.Max(InstanceCapacity, 1))
                {
                    Entity oldest = Pool[0];
                    Pool.RemoveAt(0);
                    UnityEngine.Object.Destroy(oldest.gameObject);
                }
            }
        }

        private sealed class EntityInfo
        {
            public Entity Entity;
            public EntityGroup Group;
            public EntityInfo Parent;
            public readonly List<EntityInfo> Children = new List<EntityInfo>();
            public bool Hiding;
        }

        private sealed class LoadingInfo
        {
            public int SerialId;
            public int EntityId;
            public string EntityAssetName;
            public EntityGroup Group;
            public Type LogicType;
            public object UserData;
        }

        private readonly Dictionary<string, EntityGroup> m_EntityGroups = new Dictionary<string, EntityGroup>();
        private readonly Dictionary<int, EntityInfo> m_Entities = new Dictionary<int, EntityInfo>();
        private readonly Dictionary<int, LoadingInfo> m_Loading = new Dictionary<int, LoadingInfo>();
        private readonly HashSet<int> m_CanceledSerialIds = new HashSet<int>();
        private int m_Serial;
        private Transform m_InstanceRoot;
        private EventComponent m_EventComponent;
        private ResourceComponent m_ResourceComponent;

        protected override void Awake()
        {
            base.Awake();
            ComponentModule<EntityComponent>.Register(0, OnFrameworkUpdate, OnFrameworkShutdown);
        }

        private void Start()
        {
            GetInstanceRoot();
        }

        private Transform GetInstanceRoot()
        {
            if (m_InstanceRoot == null)
            {
                m_InstanceRoot = new GameObject("Entity Instances").transform;
                m_InstanceRoot.SetParent(transform);
            }
            return m_InstanceRoot;
        }

        public bool HasEntityGroup(string entityGroupName)
        {
            return !string.IsNullOrEmpty(entityGroupName) && m_EntityGroups.ContainsKey(entityGroupName);
        }

        public IEntityGroup GetEntityGroup(string entityGroupName)
        {
            EntityGroup group;
            return !string.IsNullOrEmpty(entityGroupName) && m_EntityGroups.TryGetValue(entityGroupName, out group) ? group : null;
        }

        /// <summary>
        /// Adds a group with its helper object; false if the name is taken.
        /// </summary>
        public bool AddEntityGroup(string entityGroupName, float instanceAutoReleaseInterval, int instanceCapacity, float instanceExpireTime, int instancePriority)
        {
            if (string.IsNullOrEmpty(entityGroupName) || HasEntityGroup(entityGroupName))
            {
                return false;
            }
            GameObject helperObject = new GameObject("Entity Group - " + entityGroupName);
            helperObject.transform.SetParent(GetInstanceRoot());
            helperObject.transform.localScale = Vector3.one;
            EntityGroupHelperBase helper = helperObject.AddComponent<DefaultEntityGroupHelper>();
            m_EntityGroups.Add(entityGroupName, new EntityGroup
            {
                Name = entityGroupName,
                InstanceAutoReleaseInterval = instanceAutoReleaseInterval,
                InstanceCapacity = instanceCapacity,
                InstanceExpireTime = instanceExpireTime,
                InstancePriority = instancePriority,
                HelperBase = helper
            });
            return true;
        }

        public bool HasEntity(int entityId)
        {
            EntityInfo info;
            return m_Entities.TryGetValue(entityId, out info) && !info.Hiding;
        }

        public Entity GetEntity(int entityId)
        {
            EntityInfo info;
            return m_Entities.TryGetValue(entityId, out info) && !info.Hiding ? info.Entity : null;
        }

        public bool IsLoadingEntity(int entityId)
        {
            return m_Loading.ContainsKey(entityId);
        }

        /// <summary>
        /// Shows an entity: a pooled instance of the asset at once, else the asset is loaded and instantiated
        /// on a later update. ShowEntitySuccess/ShowEntityFailure follow through the event pool.
        /// </summary>
        public void ShowEntity<T>(int entityId, string entityAssetName, string entityGroupName, object userData) where T : EntityLogic
        {
            ShowEntity(entityId, typeof(T), entityAssetName, entityGroupName, userData);
        }

        private void ShowEntity(int entityId, Type entityLogicType, string entityAssetName, string entityGroupName, object userData)
        {
            if (string.IsNullOrEmpty(entityAssetName))
            {
                throw new GameFrameworkException("Entity asset name is invalid.");
            }
            EntityGroup group;
            if (string.IsNullOrEmpty(entityGroupName) || !m_EntityGroups.TryGetValue(entityGroupName, out group))
            {
                throw new GameFrameworkException("Entity group '" + entityGroupName + "' is not exist.");
            }
            if (m_Entities.ContainsKey(entityId))
            {
                throw new GameFrameworkException("Entity id '" + entityId + "' is already exist.");
            }
            if (m_Loading.ContainsKey(entityId))
            {
                throw new GameFrameworkException("Entity '" + entityId + "' is already being loaded.");
            }
            Entity pooled = group.Spawn(entityAssetName);
            if (pooled != null)
            {
                InternalShowEntity(entityId, entityAssetName, group, pooled, entityLogicType, 0f, userData);
                return;
            }
            LoadingInfo loading = new LoadingInfo
            {
                SerialId = ++m_Serial,
                EntityId = entityId,
                EntityAssetName = entityAssetName,
                Group = group,
                LogicType = entityLogicType,
                UserData = userData
            };
            m_Loading.Add(entityId, loading);
            GetResourceComponent().LoadAsset(entityAssetName, new LoadAssetCallbacks(OnLoadEntitySuccess, OnLoadEntityFailure), loading);
        }

        private void OnLoadEntitySuccess(string entityAssetName, object entityAsset, float duration, object userData)
        {
            LoadingInfo loading = (LoadingInfo)userData;
            if (m_CanceledSerialIds.Remove(loading.SerialId))
            {
                GetResourceComponent().UnloadAsset(entityAsset);
                return;
            }
            m_Loading.Remove(loading.EntityId);
            GameObject template = entityAsset as GameObject;
            if (template == null)
            {
                ShowEntityFailure(loading, "Entity asset '" + entityAssetName + "' is not a prefab.");
                return;
            }
            GameObject instance = UnityEngine.Object.Instantiate(template);
            instance.transform.SetParent(loading.Group.HelperBase.transform);
            Entity entity = instance.GetComponent<Entity>();
            if (entity == null)
            {
                entity = instance.AddComponent<Entity>();
            }
            InternalShowEntity(loading.EntityId, entityAssetName, loading.Group, entity, loading.LogicType, duration, loading.UserData);
        }

        private void OnLoadEntityFailure(string entityAssetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            LoadingInfo loading = (LoadingInfo)userData;
            if (m_CanceledSerialIds.Remove(loading.SerialId))
            {
                return;
            }
            m_Loading.Remove(loading.EntityId);
            ShowEntityFailure(loading, "Load entity failure, asset name '" + entityAssetName + "', status '" + status + "', error message '" + errorMessage + "'.");
        }

        private void ShowEntityFailure(LoadingInfo loading, string errorMessage)
        {
            Debug.LogWarning(errorMessage);
            EventComponent eventComponent = GetEventComponent();
            if (eventComponent != null)
            {
                eventComponent.Fire(this, ShowEntityFailureEventArgs.Create(loading.EntityId, loading.LogicType, loading.EntityAssetName, loading.Group.Name, errorMessage, loading.UserData));
            }
        }

        private void InternalShowEntity(int entityId, string entityAssetName, EntityGroup group, Entity entity, Type entityLogicType, float duration, object userData)
        {
            EntityInfo info = new EntityInfo { Entity = entity, Group = group };
            m_Entities.Add(entityId, info);
            entity.OnInit(entityId, entityAssetName, group, entityLogicType, userData);
            group.Entities.Add(entity);
            entity.Logic.InternalShow(userData);
            EventComponent eventComponent = GetEventComponent();
            if (eventComponent != null)
            {
                eventComponent.Fire(this, ShowEntitySuccessEventArgs.Create(entity, entityLogicType, duration, userData));
            }
        }

        /// <summary>
        /// Hides a shown entity (its children first, then detaching it from its parent; OnHide; back to the
        /// group's pool) or cancels an entity still loading.
        /// </summary>
        public void HideEntity(int entityId)
        {
            LoadingInfo loading;
            if (m_Loading.TryGetValue(entityId, out loading))
            {
                m_Loading.Remove(entityId);
                m_CanceledSerialIds.Add(loading.SerialId);
                return;
            }
            EntityInfo info;
            if (!m_Entities.TryGetValue(entityId, out info))
            {
                throw new GameFrameworkException("Can not find entity '" + entityId + "'.");
            }
            // OnHide always gets null user data here, while the framework has HideEntity overloads
            // that pass the caller's userData on.
            InternalHideEntity(info, null);
        }

        public void HideEntity(Entity entity)
        {
            if (entity == null)
            {
                throw new GameFrameworkException("Entity is invalid.");
            }
            HideEntity(entity.Id);
        }

        private void InternalHideEntity(EntityInfo info, object userData)
        {
            if (info.Hiding)
            {
                return;
            }
            while (info.Children.Count > 0)
            {
                InternalHideEntity(info.Children[0], userData);
            }
            DetachEntity(info, userData);
            info.Hiding = true;
            Entity entity = info.Entity;
            if (entity != null && entity.Logic != null)
            {
                entity.Logic.InternalHide(userData);
            }
            info.Group.Entities.Remove(entity);
            m_Entities.Remove(entity != null ? entity.Id : FindId(info));
            if (entity != null)
            {
                if (entity.transform.parent != info.Group.HelperBase.transform)
                {
                    entity.transform.SetParent(info.Group.HelperBase.transform);
                }
                if (entity.gameObject.activeSelf)
                {
                    entity.gameObject.SetActive(false);
                }
                // The instance goes back to the pool at once here and no hide-complete event is
                // fired. The framework queues hidden entities, recycles them on its next update
                // and fires HideEntityComplete.
                info.Group.Unspawn(entity);
            }
        }

        private int FindId(EntityInfo info)
        {
            foreach (KeyValuePair<int, EntityInfo> pair in m_Entities)
            {
                if (pair.Value == info)
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Attaches under the parent's child at the path (or named so anywhere below it; the parent itself
        /// when the path is empty or not found).
        /// </summary>
        public void AttachEntity(int childEntityId, int parentEntityId, string parentTransformPath)
        {
            Entity parentEntity = GetEntity(parentEntityId);
            if (parentEntity == null)
            {
                Debug.LogWarning("Can not find parent entity '" + parentEntityId + "'.");
                return;
            }
            Transform parentTransform = null;
            if (!string.IsNullOrEmpty(parentTransformPath))
            {
                // The framework only tries Transform.Find on the path and, failing that, falls
                // back to the parent with a warning. Here a failed path is also searched as a
                // plain name in every descendant, depth first.
                parentTransform = parentEntity.transform.Find(parentTransformPath) ?? FindDescendant(parentEntity.transform, parentTransformPath);
                if (parentTransform == null)
                {
                    Debug.LogWarning("Can not find transform path '" + parentTransformPath + "' from parent entity '" + parentEntity.name + "'.");
                }
            }
            AttachEntity(GetEntity(childEntityId), parentEntity, parentTransform ?? parentEntity.transform);
        }

        public void AttachEntity(Entity childEntity, Entity parentEntity, Transform parentTransform)
        {
            if (childEntity == null || parentEntity == null)
            {
                Debug.LogWarning("Child or parent entity is invalid.");
                return;
            }
            EntityInfo childInfo;
            EntityInfo parentInfo;
            if (!m_Entities.TryGetValue(childEntity.Id, out childInfo) || !m_Entities.TryGetValue(parentEntity.Id, out parentInfo))
            {
                Debug.LogWarning("Child or parent entity is not shown.");
                return;
            }
            if (childInfo == parentInfo)
            {
                throw new GameFrameworkException("Can not attach entity '" + childEntity.Id + "' to itself.");
            }
            DetachEntity(childInfo, null);
            childInfo.Parent = parentInfo;
            parentInfo.Children.Add(childInfo);
            parentTransform = parentTransform ?? parentEntity.transform;
            // Both attach callbacks always get null user data here, while the framework's
            // AttachEntity overloads take a userData argument and pass it on.
            parentEntity.Logic.InternalAttached(childEntity.Logic, parentTransform, null);
            childEntity.Logic.InternalAttachTo(parentEntity.Logic, parentTransform, null);
        }

        private static void DetachEntity(EntityInfo childInfo, object userData)
        {
            EntityInfo parentInfo = childInfo.Parent;
            if (parentInfo == null)
            {
                return;
            }
            childInfo.Parent = null;
            parentInfo.Children.Remove(childInfo);
            EntityLogic parentLogic = parentInfo.Entity != null ? parentInfo.Entity.Logic : null;
            EntityLogic childLogic = childInfo.Entity != null ? childInfo.Entity.Logic : null;
            if (parentLogic != null)
            {
                parentLogic.InternalDetached(childLogic, userData);
            }
            if (childLogic != null)
            {
                childLogic.InternalDetachFrom(parentLogic, userData);
            }
        }

        private static Transform FindDescendant(Transform root, string name)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private void OnFrameworkUpdate(float elapseSeconds, float realElapseSeconds)
        {
            foreach (KeyValuePair<int, EntityInfo> pair in new List<KeyValuePair<int, EntityInfo>>(m_Entities))
            {
                EntityInfo info = pair.Value;
                if (info.Hiding || !m_Entities.ContainsKey(pair.Key))
                {
                    continue;
                }
                if (info.Entity == null || info.Entity.Logic == null)
                {
                    // Destroyed from outside (e.g. with its scene): forget it.
                    m_Entities.Remove(pair.Key);
                    info.Group.Entities.Remove(info.Entity);
                    if (info.Parent != null)
                    {
                        info.Parent.Children.Remove(info);
                    }
                    continue;
                }
                info.Entity.Logic.InternalUpdate(elapseSeconds, realElapseSeconds);
            }
        }

        private void OnFrameworkShutdown()
        {
            // Shutdown here only forgets entities and pending loads. Unlike the framework, it does
            // not hide shown entities (OnHide is not called), and groups and pooled instances stay
            // in place.
            m_Entities.Clear();
            m_Loading.Clear();
            m_CanceledSerialIds.Clear();
        }

        private EventComponent GetEventComponent()
        {
            if (m_EventComponent == null)
            {
                m_EventComponent = GameEntry.GetComponent<EventComponent>();
            }
            return m_EventComponent;
        }

        private ResourceComponent GetResourceComponent()
        {
            if (m_ResourceComponent == null)
            {
                m_ResourceComponent = GameEntry.GetComponent<ResourceComponent>();
                if (m_ResourceComponent == null)
                {
                    throw new GameFrameworkException("Resource component is invalid.");
                }
            }
            return m_ResourceComponent;
        }
    }
}
