// Stand-in for FairyGUI's enums (replacement for the FairyGUI library).
namespace FairyGUI
{
    public enum AlignType { Left, Center, Right }

    public enum VertAlignType { Top, Middle, Bottom }

    public enum OverflowType { Visible, Hidden, Scroll }

    public enum FillType { None, Scale, ScaleMatchHeight, ScaleMatchWidth, ScaleFree, ScaleNoBorder }

    public enum ObjectType
    {
        Image, MovieClip, Swf, Graph, Loader, Group, Text, RichText, InputText, Component, List, Label,
        Button, ComboBox, ProgressBar, Slider, ScrollBar
    }

    public enum PackageItemType { Image, MovieClip, Sound, Component, Atlas, Font, Swf, Misc, Unknown }

    public enum TransitionActionType
    {
        XY, Size, Scale, Pivot, Alpha, Rotation, Color, Animation, Visible, Sound, Transition, Shake,
        ColorFilter, Skew, Text, Icon, Unknown
    }

    public enum TweenPropType
    {
        None, X, Y, Z, XY, Position, Width, Height, Size, ScaleX, ScaleY, Scale, Rotation, RotationX,
        RotationY, Alpha, Progress
    }

    public enum GroupLayoutType { None, Horizontal, Vertical }

    public enum ChildrenRenderOrder { Ascent, Descent, Arch }

    public enum PopupDirection { Auto, Up, Down }

    public enum FitScreen { None, FitSize, FitWidthAndSetMiddle, FitHeightAndSetCenter }

    public enum ProgressTitleType { Percent, ValueAndMax, Value, Max }

    public enum OriginHorizontal { Left, Right }

    public enum OriginVertical { Top, Bottom }

    public enum Origin90 { TopLeft, TopRight, BottomLeft, BottomRight }

    public enum Origin180 { Top, Bottom, Left, Right }

    public enum Origin360 { Top, Bottom, Left, Right }
}
