/*
 * Extension helpers for FairyGUI objects: replacing click handlers, finding nested children by
 * dotted path, inserting pooled list items, tweening with a completion callback and stopping
 * transitions. The GoWrapper helpers share one rule: before a wrapped GameObject is detached, an
 * Entity on it is handed back through ClientApp.Entity.HideEntity if the entity manager has it or
 * is still loading it, so the entity system disposes of it rather than the UI. SetNativeObjectEx
 * also destroys a wrapped GameObject that has no Entity, and GoWrapperDragDrop relies on it to
 * empty its drag agent.
 */
using FairyGUI;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public static class FairyGUIExtension
    {
        public static void SetOnClick(this GObject gObject,EventCallback1 eventCallback)
        {
            // Set replaces any click listeners already registered rather than adding another one.
            gObject.onClick.Set(eventCallback);
        }

        public static GObject FindChild(this GComponent gComponent,string childName)
        {
            // Each dot-separated segment is looked up inside the previous result, e.g.
            // "panel.list" finds child "panel" and then its child "list"; a missing segment or a
            // non-component along the way yields null.
            var names = childName.Split('.');
            GObject child = gComponent;
            for (int i = 0; i < names.Length; ++i)
            {
                if (child.asCom != null)
                {
                    child = child.asCom.GetChild(names[i]);
                }
                else
                {
                    child = null;
                }
                if (child == null)
                {
                    break;
                }
            }

            return child;
        }

        public static DisplayObject RemoveDisplayObject(this GComponent gObject)
        {
            DisplayObject obj = null;
            // Only the first non-null child is handled: it is unlinked from its GoWrapper, with
            // its Entity hidden, and removed, and the method returns at once, leaving any other
            // children in place.
            for (int index = 0; index < gObject.container.numChildren; ++index)
            {
                obj = gObject.container.GetChildAt(index);
                if (obj != null)
                {
                    GoWrapper wrapper = obj as GoWrapper;
                    if (wrapper != null && wrapper.wrapTarget != null)
                    {
                        var entity = wrapper.wrapTarget.GetComponent<Entity>();
                        // The wrapper is cleared before hiding, and a wrapped GameObject without
                        // an Entity is only unlinked here, not destroyed.
                        wrapper.wrapTarget = null;
                        if (entity != null)
                        {
                            if (ClientApp.Entity.HasEntity(entity.Id) || ClientApp.Entity.IsLoadingEntity(entity.Id))
                            {
                                ClientApp.Entity.HideEntity(entity);
                            }
                        }
                    }

                    return gObject.container.RemoveChild(obj);
                }
            }
            return null;
        }

        //必须保证Entity正确隐藏
        public static void SetNativeObjectEx(this GGraph gGraph,DisplayObject obj)
        {
            if (gGraph.displayObject != null)
            {
                GoWrapper wrapper = gGraph.displayObject as GoWrapper;
                if (wrapper != null && wrapper.wrapTarget != null)
                {
                    var entity = wrapper.wrapTarget.GetComponent<Entity>();
                    var gameObject = wrapper.wrapTarget;
                    wrapper.wrapTarget = null;
                    if (entity != null)
                    {
                        if (ClientApp.Entity.HasEntity(entity.Id) || ClientApp.Entity.IsLoadingEntity(entity.Id))
                        {
                            ClientApp.Entity.HideEntity(entity);
                        }
                    }
                    else
                    {
                        GameObject.Destroy(gameObject);
                    }
                }
            }
            // GoWrapperDragDrop calls this with null to release the agent's content.
            gGraph.SetNativeObject(obj);
        }

        public static void SetDisplayObjectAnimation(this GComponent gObject,string aniname)
        {
            DisplayObject obj = null;
            // Unlike RemoveDisplayObject, every child is visited; wrappers whose target lacks an
            // Animator or a controller are skipped.
            for (int index = 0; index < gObject.container.numChildren; ++index)
            {
                obj = gObject.container.GetChildAt(index);
                if (obj != null)
                {
                    GoWrapper wrapper = obj as GoWrapper;
                    if (wrapper != null && wrapper.wrapTarget != null)
                    {
                        var animator = wrapper.wrapTarget.GetComponent<Animator>();
                        if (animator && animator.runtimeAnimatorController)
                        {
                            animator.Play(aniname);
                        }
                    }
                }
            }
        }

        public static GObject AddItemFromPoolAt(this GList gList,int index)
        {
            // A null URL makes the list draw from its default item resource.
            var go = gList.GetFromPool(null);
            return gList.AddChildAt(go, index);
        }

        public static GTweener TweenMove(this GObject gObject, Vector2 endValue, float duration, System.Action OnComplete)
        {
            var tweener = gObject.TweenMove(endValue, duration);
            tweener.OnComplete(() =>
            {
                // The callback is checked when the tween completes, so a null OnComplete is
                // allowed.
                if(OnComplete!=null)
                {
                    OnComplete();
                }
            });
            return tweener;
        }

        public static void StopTransition(this GObject gObject, string tname, bool isAll)
        {
            var com = gObject.asCom;
            if(com != null)
            {
                var ts = com.GetTransition(tname);
                if(ts != null)
                {
                    ts.Stop();
                }
                // The recursion passes false, so only this component and its direct children are
                // stopped.
                if(isAll)
                {
                    var childs = com.GetChildren();
                    for (int i = 0; i < childs.Length; i++)
                    {
                        StopTransition(childs[i], tname, false);
                    }
                }
            }
        }
    }
}
