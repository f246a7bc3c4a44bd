/*
 * Creates the form's FairyGUI object from the UIAssets package on the same GameObject, keeps it
 * hidden in Awake and shows it in Start. Destroying the GameObject disposes it, including through
 * UINativeComponent.CloseUIForm.
 */
using UnityEngine;
using FairyGUI;

namespace Game.Runtime
{
    public class UINativeLogic : MonoBehaviour
    {
        public int Id;
        public UIAssets m_Assets;
        public string UIName = string.Empty;

        public GObject MainWin { get; private set; }

        protected virtual void Awake()
        {
            m_Assets = gameObject.GetComponent<UIAssets>();
            MainWin = m_Assets.Package.CreateObject("Main");
            // Stays hidden until Start, which runs after Instantiate has returned and the Id has
            // been assigned.
            MainWin.visible = false;
            GRoot.inst.AddChild(MainWin);
        }

        protected virtual void Start()
        {
            MainWin.visible = true;
        }

        protected virtual void Update()
        {

        }

        protected virtual void OnDestroy()
        {
            if (MainWin != null)
            {
                MainWin.Dispose();
            }
        }

    }
}
