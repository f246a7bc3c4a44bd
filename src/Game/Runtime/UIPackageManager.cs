using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    /// <summary>
    /// The component ClientApp finds for the FairyGUI packages of the "Package" UI group.
    /// </summary>
    public class UIPackageManager : GameFrameworkComponent
    {
    }
}
