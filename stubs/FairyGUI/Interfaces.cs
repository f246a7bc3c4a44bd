// Stand-in for FairyGUI's interfaces implemented by the XLua bridges (replacement for the FairyGUI library).
using UnityEngine;

namespace FairyGUI
{
    public interface IColorGear
    {
        Color color { get; set; }
    }

    public interface ITextColorGear : IColorGear
    {
        Color strokeColor { get; set; }
    }

    public interface IEventDispatcher
    {
        void AddEventListener(string strType, EventCallback0 callback);
        void AddEventListener(string strType, EventCallback1 callback);
        void RemoveEventListener(string strType, EventCallback0 callback);
        void RemoveEventListener(string strType, EventCallback1 callback);
        bool DispatchEvent(EventContext context);
    }

    public interface IFilter
    {
        DisplayObject target { get; set; }
        void Update();
        void Dispose();
    }

    public interface IHitTest
    {
        void SetEnabled(bool value);
        bool HitTest(Container container, ref Vector2 localPoint);
    }

    public interface IKeyboard
    {
        bool done { get; }
        bool supportsCaret { get; }
        string GetInput();
        void Open(string text, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder, int keyboardType, bool hideInput);
        void Close();
    }

    public interface ITweenListener
    {
        void OnTweenStart(GTweener tweener);
        void OnTweenUpdate(GTweener tweener);
        void OnTweenComplete(GTweener tweener);
    }

    public interface IUISource
    {
        string fileName { get; set; }
        bool loaded { get; }
        void Load(UILoadCallback callback);
    }

    public interface EMRenderTarget
    {
        int EM_sortingOrder { get; }
        void EM_BeforeUpdate();
        void EM_Update(UpdateContext context);
        void EM_Reload();
    }
}
