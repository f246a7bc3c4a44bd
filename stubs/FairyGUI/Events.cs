// Stand-in for FairyGUI's event system: EventDispatcher, EventListener, EventContext, InputEvent (replacement for the FairyGUI library).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>The touch that caused an event (filled by the stage's simulated touches).</summary>
    public class InputEvent
    {
        public float x { get; internal set; }
        public float y { get; internal set; }
        public int touchId { get; internal set; }
        public int clickCount { get; internal set; }
        public Vector2 position { get { return new Vector2(x, y); } }
        public bool isDoubleClick { get { return clickCount > 1; } }
    }

    public class EventContext
    {
        internal bool _stopsPropagation;
        internal bool _defaultPrevented;

        public EventDispatcher sender { get; internal set; }
        public object initiator { get; internal set; }
        public string type;
        public object data;
        public InputEvent inputEvent { get; internal set; }
        public bool isDefaultPrevented { get { return _defaultPrevented; } }

        public void StopPropagation() { _stopsPropagation = true; }
        public void PreventDefault() { _defaultPrevented = true; }
        /// <summary>
        /// Does nothing in this stub; in FairyGUI it makes the stage keep sending this touch's
        /// later move and end events to the sender.
        /// </summary>
        public void CaptureTouch() { }
    }

    /// <summary>Holds the listeners by event type; base of GObject and DisplayObject.</summary>
    public class EventDispatcher : IEventDispatcher
    {
        Dictionary<string, List<Delegate>> _listeners;

        List<Delegate> GetList(string type, bool create)
        {
            if (_listeners == null)
            {
                if (!create)
                    return null;
                _listeners = new Dictionary<string, List<Delegate>>();
            }
            List<Delegate> list;
            if (!_listeners.TryGetValue(type, out list) && create)
            {
                list = new List<Delegate>();
                _listeners.Add(type, list);
            }
            return list;
        }

        void Add(string type, Delegate callback)
        {
            if (callback == null)
                return;
            var list = GetList(type, true);
            // A listener that is already added keeps its place in this stub; FairyGUI removes and
            // re-adds it, so it moves to the end.
            if (!list.Contains(callback))
                list.Add(callback);
        }

        void Remove(string type, Delegate callback)
        {
            var list = GetList(type, false);
            if (list != null)
                list.Remove(callback);
        }

        public void AddEventListener(string strType, EventCallback1 callback) { Add(strType, callback); }
        public void AddEventListener(string strType, EventCallback0 callback) { Add(strType, callback); }
        public void RemoveEventListener(string strType, EventCallback1 callback) { Remove(strType, callback); }
        public void RemoveEventListener(string strType, EventCallback0 callback) { Remove(strType, callback); }

        public void RemoveEventListeners()
        {
            if (_listeners != null)
                _listeners.Clear();
        }

        public void RemoveEventListeners(string strType)
        {
            var list = GetList(strType, false);
            if (list != null)
                list.Clear();
        }

        public bool hasEventListeners(string strType)
        {
            var list = GetList(strType, false);
            return list != null && list.Count > 0;
        }

        /// <summary>Calls every listener of the context's type in the order they were added.</summary>
        public bool DispatchEvent(EventContext context)
        {
            context.sender = this;
            if (context.initiator == null)
                context.initiator = this;
            var list = GetList(context.type, false);
            if (list != null && list.Count > 0)
            {
                // Listeners run in the order they were added, with both kinds mixed; FairyGUI runs
                // all EventCallback1 listeners before the EventCallback0 ones.
                foreach (var d in list.ToArray())
                {
                    // A listener that an earlier listener removes during this dispatch is skipped
                    // in this stub; FairyGUI keeps them in multicast delegates, so it still calls
                    // it.
                    if (!list.Contains(d))
                        continue;
                    var cb1 = d as EventCallback1;
                    if (cb1 != null)
                        cb1(context);
                    else
                        ((EventCallback0)d)();
                }
            }
            AfterDispatch(context);
            return context._defaultPrevented;
        }

        public bool DispatchEvent(string strType) { return DispatchEvent(strType, null); }

        public bool DispatchEvent(string strType, object data) { return DispatchEvent(strType, data, null); }

        public bool DispatchEvent(string strType, object data, object initiator)
        {
            return DispatchEvent(new EventContext { type = strType, data = data, initiator = initiator });
        }

        internal bool DispatchWithInput(string strType, object data, InputEvent inputEvent)
        {
            return DispatchEvent(new EventContext { type = strType, data = data, inputEvent = inputEvent });
        }

        /// <summary>Dispatches on this object, then on its ancestors until a listener stops propagation.</summary>
        public bool BubbleEvent(string strType, object data)
        {
            return BubbleEvent(strType, data, null);
        }

        internal bool BubbleEvent(string strType, object data, InputEvent inputEvent)
        {
            var context = new EventContext { type = strType, data = data, inputEvent = inputEvent, initiator = this };
            EventDispatcher current = this;
            while (current != null)
            {
                current.DispatchEvent(context);
                if (context._stopsPropagation)
                    break;
                current = current.bubbleParent;
            }
            return context._defaultPrevented;
        }

        internal virtual EventDispatcher bubbleParent { get { return null; } }

        /// <summary>Library-internal reaction to an event of this object (after its listeners).</summary>
        internal virtual void AfterDispatch(EventContext context)
        {
        }
    }

    /// <summary>A named event of one dispatcher (onClick, onDrop ...).</summary>
    public class EventListener
    {
        readonly EventDispatcher _owner;
        readonly string _type;

        public EventListener(EventDispatcher owner, string type)
        {
            _owner = owner;
            _type = type;
        }

        public string type { get { return _type; } }
        public EventDispatcher owner { get { return _owner; } }
        public bool isEmpty { get { return !_owner.hasEventListeners(_type); } }

        // EventCallback1 first, as in FairyGUI: a Lua function fits both, and the first declared is taken.
        public void Add(EventCallback1 callback) { _owner.AddEventListener(_type, callback); }
        public void Add(EventCallback0 callback) { _owner.AddEventListener(_type, callback); }
        public void Remove(EventCallback1 callback) { _owner.RemoveEventListener(_type, callback); }
        public void Remove(EventCallback0 callback) { _owner.RemoveEventListener(_type, callback); }

        public void Set(EventCallback1 callback)
        {
            Clear();
            Add(callback);
        }

        public void Set(EventCallback0 callback)
        {
            Clear();
            Add(callback);
        }

        public void Clear() { _owner.RemoveEventListeners(_type); }

        public bool Call() { return _owner.DispatchEvent(_type, null); }

        public bool Call(object data) { return _owner.DispatchEvent(_type, data); }

        public bool BubbleCall() { return _owner.BubbleEvent(_type, null); }

        public bool BubbleCall(object data) { return _owner.BubbleEvent(_type, data); }
    }
}
