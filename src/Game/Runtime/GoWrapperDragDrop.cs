/*
 * Drag-and-drop singleton that moves a GoWrapper-hosted object through one GGraph agent. Starting
 * a drag parents the agent to GRoot at the touch position and begins FairyGUI dragging; having a
 * parent is what marks a drag in progress. When the drag ends, the agent's content is released
 * through SetNativeObjectEx, the agent leaves GRoot, and the stored data goes to the nearest
 * ancestor of the touch target with onDrop listeners; Cancel removes the agent without delivering
 * anything.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Game.Runtime
{
    /// <summary>
    /// 使用一个GGraph承载被拖动的GoWrapper对象进行拖动，拖动结束时将数据投递给第一个监听了onDrop的组件。
    /// </summary>
    public class GoWrapperDragDrop
    {
        GGraph _agent;
        object _sourceData;

        static GoWrapperDragDrop _inst;

        public GoWrapperDragDrop()
        {
            _agent = new GGraph();
            _agent.gameObjectName = "DragDropAgent";
            _agent.SetHome(GRoot.inst);
            // Not touchable, so the agent is never itself the touch target when the drop is
            // resolved; the maximum sorting order keeps it above GRoot's other children.
            _agent.touchable = false;
            _agent.draggable = true;
            _agent.SetSize(100, 100);
            _agent.SetPivot(0, 0.5f, true);
            _agent.sortingOrder = int.MaxValue;
            _agent.onDragEnd.Add(__dragEnd);
        }

        public static GoWrapperDragDrop inst
        {
            get
            {
                if (_inst == null)
                    _inst = new GoWrapperDragDrop();
                return _inst;
            }
        }

        public GGraph dragAgent
        {
            get { return _agent; }
        }

        /// <summary>
        /// 当前是否处于拖动状态
        /// </summary>
        public bool dragging
        {
            get { return _agent.parent != null; }
        }

        public void StartDrag(GoWrapper source, object sourceData, int touchPointID = -1)
        {
            if (_agent.parent != null) //已经在拖动了
                return;

            _sourceData = sourceData;
            // Releases whatever the agent hosted before, hiding its Entity or destroying it, then
            // hosts source.
            _agent.SetNativeObjectEx(source);

            GRoot.inst.AddChild(_agent);
            _agent.xy = GRoot.inst.GlobalToLocal(Stage.inst.GetTouchPosition(touchPointID));
            _agent.StartDrag(touchPointID);
        }

        public void StartDragEx(object sourceData, int touchPointID = -1)
        {
            // Unlike StartDrag, no object is set here: the drag carries whatever the agent already
            // hosts, and on refusal that content is released.
            if (Stage.inst.touchCount <= 0 || _agent.parent != null)
            {
                _agent.SetNativeObjectEx(null);
                return;
            }
            _sourceData = sourceData;
            GRoot.inst.AddChild(_agent);
            _agent.xy = GRoot.inst.GlobalToLocal(Stage.inst.GetTouchPosition(touchPointID));
            _agent.StartDrag(touchPointID);
        }

        public void Cancel()
        {
            if (_agent.parent != null)
            {
                _agent.StopDrag();
                GRoot.inst.RemoveChild(_agent);
                _sourceData = null;
            }
        }

        void __dragEnd(EventContext evt)
        {
            if (_agent.parent == null) //cancelled
                return;

            _agent.SetNativeObjectEx(null);
            GRoot.inst.RemoveChild(_agent);
            object obj = _sourceData;
            _sourceData = null;

            GObject target = GRoot.inst.touchTarget;
            // Walks up from the object under the pointer; only the first component with onDrop
            // listeners receives the data, and if none is found the data is discarded.
            while (target != null)
            {
                if (target is GComponent && !((GComponent)target).onDrop.isEmpty)
                {
                    target.RequestFocus();
                    ((GComponent)target).onDrop.Call(obj);
                    return;
                }

                target = target.parent;
            }
        }
    }
}
