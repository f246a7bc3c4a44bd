// 行为树资源类
// 使用对象池技术加载后不再释放
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
namespace Game.Runtime
{
    /// <summary>
    /// Pools behavior-tree GameObjects per key. AddBehavior registers the ExternalBehavior for a
    /// key, and GetAsset hands out a pooled or newly built tree. returnPoolItem takes a tree back,
    /// disables it and restores the variable values captured when the first tree for that key was
    /// built.
    /// </summary>
    public class BehaviorAsset : GameFrameworkComponent
    {
        /// <summary>
        /// Inactive trees waiting for reuse. A key's list is created by the first GetAsset call for
        /// that key.
        /// </summary>
        private Dictionary<string, List<GameObject>> BehaviorPool = new Dictionary<string, List<GameObject>>();
        /// <summary>
        /// Variable names and values read from the first tree built for each key. They are used to
        /// reset trees as they are returned.
        /// </summary>
        private Dictionary<string, List<KV>> BehaviorInitPara = new Dictionary<string, List<KV>>();
        /// <summary>
        /// Registered ExternalBehavior per key. GetAsset returns null for any key not added here.
        /// </summary>
        private Dictionary<string, ExternalBehavior> BehaviorDic = new Dictionary<string, ExternalBehavior>();
        class KV
        {
            public string k;
            public object v;
        }

        protected override void Awake()
        {
            base.Awake();
        }
        // Start is called before the first frame update
        void Start()
        {
            
        }
        private void OnDestroy()
        {
        }

        /// <summary>
        /// Builds a fresh tree object under this component. StartWhenEnabled is off, so activation
        /// alone does not run the tree and the caller must start it. Only the first build for a key
        /// records the variable snapshot; later builds leave it unchanged.
        /// </summary>
        public GameObject GetBehaviorItem(string key, ExternalBehavior externalBehavior)
        {
            GameObject go = new GameObject();
            go.name = externalBehavior.BehaviorSource.behaviorName;
            BehaviorTree bt = go.AddComponent<BehaviorTree>();
            bt.StartWhenEnabled = false;
            bt.ExternalBehavior = externalBehavior;
            // Passing false keeps the new object's local transform values instead of preserving
            // its world position.
            go.transform.SetParent(this.transform, false);
            if (!BehaviorInitPara.ContainsKey(key))
            {
                List<KV> list = new List<KV>();
                // Read right after ExternalBehavior is assigned, so the snapshot holds the tree's
                // starting values.
                List<SharedVariable> variables = bt.GetAllVariables();
                for (int i = 0; i < variables.Count; i++)
                {
                    KV kv = new KV();
                    kv.k = variables[i].Name;
                    kv.v = variables[i].GetValue();
                    list.Add(kv);
                }
                BehaviorInitPara.Add(key, list);
            }
            return go;
        }

        /// <summary>
        /// The first registration for a key wins, and later calls with the same key are ignored.
        /// </summary>
        public void AddBehavior(string key, ExternalBehavior externalBehavior)
        {
            if (BehaviorDic.ContainsKey(key))
            {
                return;
            }
            BehaviorDic.Add(key, externalBehavior);
        }

        //获取行为树对象
        public GameObject GetAsset(string key)
        {
            // Unregistered keys return null. A reused item is taken from index 0 and reactivated,
            // without reparenting or restarting its tree. A new tree is built through
            // GetBehaviorItem only when the pool is empty.
            if (BehaviorDic.ContainsKey(key))
            {
                List<GameObject> pool;
                // TryGetValue leaves pool null when the key is absent, and that null is what
                // triggers creating the list.
                BehaviorPool.TryGetValue(key, out pool);
                if (pool == null)
                {
                    pool = new List<GameObject>();
                    BehaviorPool.Add(key, pool);
                }
                if (pool.Count > 0)
                {
                    GameObject go = pool[0];
                    pool.RemoveAt(0);
                    go.SetActive(true);
                    return go;
                }
                return GetBehaviorItem(key, BehaviorDic[key]);
            }
            return null;
        }

        //返还行为树对象
        public bool returnPoolItem(string key, GameObject item)
        {
            // Returns false and changes nothing for an item without a BehaviorTree. It does the
            // same for a key that has no pool yet, which is the case until GetAsset has been
            // called for that key.
            BehaviorTree bt = item.GetComponent<BehaviorTree>();
            if (bt == null)
            {
                return false;
            }
            List<GameObject> pool;
            BehaviorPool.TryGetValue(key, out pool);
            if (pool != null)
            {
                item.transform.SetParent(this.transform, false);
                // Stops the tree, then writes back each snapshotted variable by name, so a reused
                // tree starts from its first-build values.
                bt.DisableBehavior();
                if (BehaviorInitPara.ContainsKey(key))
                {
                    var list = BehaviorInitPara[key];
                    for (int i = 0; i < list.Count; i++)
                    {
                        bt.SetVariableValue(list[i].k, list[i].v);
                    }
                }
                item.SetActive(false);
                // Appended at the end while GetAsset takes from the front, so items are reused in
                // the order they were returned.
                pool.Add(item);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Helpers that set and read behavior-tree variables by name and register, send and remove tree
    /// events.
    /// </summary>
    public static class BehaviorExtension
    {
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="key"></param>
        /// <param name="gos"></param>
        public static void SetVariableGameObjectList(this BehaviorTree bt, string key, GameObject[] gos)
        {
            // Each BehaviorTree setter wraps the value in a new shared variable of the matching
            // type and passes it to SetVariable under key. Array inputs are copied into a new
            // List, so later changes to the array do not reach the tree, and a null array throws
            // from the List constructor.
            SharedGameObjectList list = new SharedGameObjectList();
            list.SetValue(new List<GameObject>(gos));
            bt.SetVariable(key, list);
        }

        public static void SetVariableGameObject(this BehaviorTree bt, string key, GameObject go)
        {
            SharedGameObject item = new SharedGameObject();
            item.SetValue(go);
            bt.SetVariable(key, item);
        }

        public static void SetVariableEntityData(this BehaviorTree bt, string key, EntityData entity)
        {
            SharedEntityData item = new SharedEntityData();
            item.SetValue(entity);
            bt.SetVariable(key, item);
        }
        public static void SetVariableEntityDataList(this BehaviorTree bt, string key, EntityData[] entities)
        {
            SharedEntityDataList item = new SharedEntityDataList();
            item.SetValue(new List<EntityData>(entities));
            bt.SetVariable(key, item);
        }

        public static void SetVariableString(this BehaviorTree bt, string key, string value)
        {
            SharedString item = new SharedString();
            item.SetValue(value);
            bt.SetVariable(key, item);
        }
        public static void SetVariableStringList(this BehaviorTree bt, string key, string[] value)
        {
            SharedStringList item = new SharedStringList();
            item.SetValue(new List<string>(value));
            bt.SetVariable(key, item);
        }

        public static void SetVariableInt(this BehaviorTree bt, string key, int value)
        {
            SharedInt item = new SharedInt();
            item.SetValue(value);
            bt.SetVariable(key, item);
        }
        public static int GetVariableInt(this BehaviorTree bt, string key)
        {
            // Unboxes the stored value, so a variable holding another type throws
            // InvalidCastException.
            return (int)bt.GetVariable(key).GetValue();
        }
        public static void SetVariableInt(this GlobalVariables global, string key, int value)
        {
            // The GlobalVariables overloads set the value on an existing global variable through
            // SetVariableValue instead of creating a new shared variable object.
            global.SetVariableValue(key,value);
        }
        public static void SetVariableIntList(this BehaviorTree bt, string key, int[] value)
        {
            SharedIntList item = new SharedIntList();
            item.SetValue(new List<int>(value));
            bt.SetVariable(key, item);
        }
        public static void SetVariableIntList(this GlobalVariables global, string key, int[] value)
        {
            // The array is copied into a new List before it is stored.
            global.SetVariableValue(key, new List<int>(value));
        }

        public static void SetVariableFloat(this BehaviorTree bt, string key, float value)
        {
            SharedFloat item = new SharedFloat();
            item.SetValue(value);
            bt.SetVariable(key, item);
        }
        public static void SetVariableBool(this BehaviorTree bt, string key, bool value)
        {
            SharedBool item = new SharedBool();
            item.SetValue(value);
            bt.SetVariable(key, item);
        }

        public static bool GetVariableBool(this BehaviorTree bt, string key)
        {
            // The as-cast yields null for a variable of another type, and reading Value then
            // throws NullReferenceException.
            SharedBool sharedBool = bt.GetVariable(key) as SharedBool;
            return sharedBool.Value;
        }

        public static void SetVariableFloat(this GlobalVariables global, string key, float value)
        {
            global.SetVariableValue(key, value);
        }

        public static void SetVariableUserData(this BehaviorTree bt, string key, object value)
        {
            // The value is wrapped in a UserData whose id is set to 100 on every call.
            var userData = new UserData();
            userData.value = value;
            userData.id = 100;

            SharedUserData item = new SharedUserData();
            item.SetValue(userData);
            bt.SetVariable(key, item);
        }

        public static void SetVariableBehaviorData(this BehaviorTree bt, string key, BehaviorData value)
        {
            SharedBehaviorData item = new SharedBehaviorData();
            item.SetValue(value);
            bt.SetVariable(key, item);
        }
        public static void SetVariableBehaviorDataList(this BehaviorTree bt, string key, BehaviorData[] value)
        {
            SharedBehaviorDataList item = new SharedBehaviorDataList();
            item.SetValue(new List<BehaviorData>(value));
            bt.SetVariable(key, item);
        }

        public static void SetVariableVector3(this BehaviorTree bt, string key, Vector3 v3)
        {
            SharedVector3 item = new SharedVector3();
            item.SetValue(v3);
            bt.SetVariable(key, item);
        }
        public static Vector3 GetVariableVector3(this BehaviorTree bt, string key)
        {
            // Unboxes the stored value, so a value that is not a Vector3 throws
            // InvalidCastException.
            return (Vector3)bt.GetVariable(key).GetValue();
        }

        //技能结果
        public static void SetVariableSkillResultList(this BehaviorTree bt, string key, BaseSkillResult[] ret)
        {
            // The same copy-then-wrap pattern, applied to skill results.
            ShareSkillResultList item = new ShareSkillResultList();
            item.SetValue(new List<BaseSkillResult>(ret));
            bt.SetVariable(key, item);
        }

        public static void RegisterOnEvent(this BehaviorTree bt, string key, System.Action<object> action)
        {
            //为指定变脸添加监听事件
            bt.RegisterEvent(key, action);
        }

        /// <summary>
        /// Counterpart of RegisterOnEvent for handlers that take two arguments.
        /// </summary>
        public static void RegisterOnEventTwo(this BehaviorTree bt, string key, System.Action<object,object> action)
        {
            //为指定变脸添加监听事件
            bt.RegisterEvent(key, action);
        }

        public static void SendObjectEvent(this BehaviorTree bt, string eventName, object obj)
        {
            // Passes obj as the single event argument.
            bt.SendEvent(eventName, obj);
        }
        

        public static void UnRegisterOnEvent(this BehaviorTree bt, string key, System.Action<object> action)
        {
            // Removes a one-argument handler added through RegisterOnEvent.
            bt.UnregisterEvent(key, action);
        }

        /// <summary>
        /// 合并另个行为树的全局变量
        /// </summary>
        /// <param name="bt"></param>
        /// <param name="source"></param>
        public static void MergeVariables(this BehaviorTree bt, Behavior source)
        {
            // Writes only names that already exist on bt and skips source variables with no match.
            // The source SharedVariable object itself is passed as the value.
            List<SharedVariable> variables = source.GetAllVariables();
            for (int i = 0; i < variables.Count; i++)
            {
                var variable = bt.GetVariable(variables[i].Name);
                if (variable != null)
                {
                    bt.SetVariableValue(variables[i].Name, variables[i]);

                }
            }
        }

        public static void PauseBehaviorAllTrees(this BehaviorManager behaviorManager, bool IsPause)
        {
            // Passing true disables every tree the manager tracks, and passing false enables them
            // again.
            for (int i = 0; i < behaviorManager.BehaviorTrees.Count; i++)
            {
                if (IsPause)
                {
                    behaviorManager.BehaviorTrees[i].behavior.DisableBehavior();
                }
                else
                {
                    behaviorManager.BehaviorTrees[i].behavior.EnableBehavior();
                }
            }
        }
    }
}
