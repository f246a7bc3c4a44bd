/*
 * Wraps the GameObject that a BaseWraper component sits on, forwarding transform, activity, layer,
 * naming and hierarchy operations to Unity. Navigation members such as GetChild, Find, Parent and
 * Clone return wrappers through GetWraper, which reuses or attaches a component of the caller's
 * own runtime type. This means a subclass gets subclass wrappers back, and walking the hierarchy
 * can attach new components to the objects it visits.
 */
using Framework;
using UnityEngine;

namespace Game.Runtime
{
    public class GameObjectWraper : BaseWraper
    {
        public GameObjectWraper() : base()
        {
        }

        /// <summary>
        /// 世界坐标
        /// </summary>
        public virtual Vector3 Position { get => transform.position; set => this.gameObject.transform.position = value; }

        /// <summary>
        ///本地坐标
        /// </summary>
        public virtual Vector3 LocalPosition { get => transform.localPosition; set => this.gameObject.transform.localPosition = value; }

        public virtual Vector3 LocalScale { get => transform.localScale; set => this.gameObject.transform.localScale = value; }

        public virtual Quaternion Rotation { get => transform.rotation; set => this.gameObject.transform.rotation = value; }
        public virtual Quaternion LocalRotation { get => this.transform.localRotation; set => this.gameObject.transform.localRotation = value; }
        public virtual bool ActiveInHierarchy { get => this.gameObject.activeInHierarchy; }
        public virtual bool ActiveSelf { get => this.gameObject.activeSelf; }

        public virtual string Name { get => this.gameObject.name; set => this.name = value; }
        public string Tag { get => this.gameObject.tag; set => this.gameObject.tag = value; }


        /// <summary>
        /// Looks up by this.GetType() rather than GameObjectWraper, so a derived wrapper yields the
        /// same derived type; the component is added only when missing, so repeated calls on one
        /// object reuse one instance.
        /// </summary>
        protected GameObjectWraper GetWraper(GameObject go)
        {
            var comp = go.GetComponent(this.GetType()) as GameObjectWraper;
            if (comp == null)
            {
                comp = go.AddComponent(this.GetType()) as GameObjectWraper;
            }
            return comp;
        }

        /// <summary>
        /// 查找物体，如果没有该组件，则自动添加
        /// </summary>
        public static GameObjectWraper FindName(System.Type type, string name)
        {
            // GameObject.Find only finds active objects; the result is null when nothing matches
            // or when the type is not a GameObjectWraper.
            var find = GameObject.Find(name);
            if (find == null)
            {
                return null;
            }
            var comp = find.GetComponent(type);
            if (comp == null)
            {
                comp = find.AddComponent(type);
            }
            return (comp as GameObjectWraper);
        }


        public virtual void SetActive(bool isactive)
        {
            this.gameObject.SetActive(isactive);
        }
        /// <summary>
        /// 更换图层
        /// </summary>
        public void ChangeLayer(int layer, bool IsAll)
        {
            // The object's own layer is set here; the loop below also reaches it again, because
            // GetComponentsInChildren includes this transform and inactive descendants.
            this.gameObject.layer = layer;
            //更换子对象
            if (IsAll)
            {
                var childs = this.gameObject.GetComponentsInChildren<Transform>(true);
                for (int i = 0; i < childs.Length; i++)
                {
                    childs[i].gameObject.layer = layer;
                }
            }
        }



        public int ChildCount => this.transform.childCount;

        /// <summary>
        /// Index must lie in 0 to ChildCount - 1; only direct children are reachable.
        /// </summary>
        public virtual GameObjectWraper GetChild(int index)
        {
            var child = this.gameObject.transform.GetChild(index);
            if (child == null)
            {
                return null;
            }
            return GetWraper(child.gameObject);
        }
        public virtual GameObjectWraper Find(string name)
        {
            // Tries a direct child or slash path first, then falls back to a depth-first scan of
            // all descendants. For example, "Arm" under "Body" fails the first lookup but is
            // returned by the scan. The scan also checks this object's own name, and the first
            // match wins.
            var findTrans = this.transform.Find(name);
            if (findTrans != null)
            {
                return GetWraper(findTrans.gameObject);
            }
            else
            {
                var childs = this.gameObject.GetComponentsInChildren<Transform>(true);
                for (int i = 0; i < childs.Length; i++)
                {
                    if (childs[i].name.CompareTo(name) == 0)
                    {
                        return GetWraper(childs[i].gameObject);
                    }
                }
            }

            return null;
        }



        public virtual GameObjectWraper Parent
        {
            get
            {
                if (transform.parent == null)
                {
                    return null;
                }
                return GetWraper(transform.parent.gameObject);
            }
            set
            {
                if (value == null)
                {
                    // Assigning transform.parent keeps the world position, unlike AddChild.
                    transform.parent = null;
                }
                else
                {
                    transform.parent = value.transform;
                }
            }
        }

        public virtual void SetParent(GameObjectWraper Parent, bool worldPositionStays)
        {
            // Parent must be non-null; use the Parent property to detach.
            this.transform.SetParent(Parent.transform, worldPositionStays);
        }

        public virtual void LookAt(Vector3 target_pos)
        {
            this.transform.LookAt(target_pos);
        }
        public virtual void DestroyImmediate()
        {
            GameObject.DestroyImmediate(this.gameObject);
        }
        public virtual void Destroy()
        {
            // Unlike DestroyImmediate, removal is deferred until the end of the current frame.
            GameObject.Destroy(this.gameObject);
        }

        public virtual void AddOnlyComponent(System.Type type)
        {
            if (type == null)
            {
                UnityEngine.Debug.LogError("不存在组件");
                return;
            }

            this.gameObject.GetOrAddComponent(type);
        }
        public void AddChild(GameObjectWraper wraper)
        {
            // worldPositionStays is false, so the child's local position, rotation and scale are
            // kept relative to the new parent.
            wraper.transform.SetParent(this.transform, false);
        }
        /// <summary>
        /// 克隆自己
        /// </summary>
        public GameObjectWraper Clone()
        {
            // Instantiate creates the copy at the scene root, carrying a copy of this component,
            // so GetWraper finds rather than adds it. Setting Parent then puts the clone beside
            // the original; a root original leaves the clone at the root.
            var go = GameObject.Instantiate(this.gameObject);
            var wraper = GetWraper(go);
            wraper.Parent = this.Parent;
            return wraper;
        }

        public void SendMessage(string funcname)
        {
            this.gameObject.SendMessage(funcname);
        }

        public string GetLayerName()
        {
            return LayerMask.LayerToName(this.gameObject.layer);
        }
    }
}
