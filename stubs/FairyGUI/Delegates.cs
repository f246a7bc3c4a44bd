// Stand-in for FairyGUI's delegate types (replacement for the FairyGUI library).
namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);
    public delegate void UILoadCallback();
    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();
    public delegate void TimerCallback(object param);
    public delegate void ListItemRenderer(int index, GObject item);
    public delegate string ListItemProvider(int index);
}
