// Stand-in for GameFramework's module entry: the modules updated every frame and shut down together (replacement for GameFramework).
using System;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// A framework module: updated every frame by GameFrameworkEntry.Update, higher Priority first.
    /// </summary>
    public abstract class GameFrameworkModule
    {
        public virtual int Priority
        {
            get { return 0; }
        }

        public abstract void Update(float elapseSeconds, float realElapseSeconds);

        public abstract void Shutdown();
    }

    public static class GameFrameworkEntry
    {
        private static readonly List<GameFrameworkModule> s_Modules = new List<GameFrameworkModule>();

        /// <summary>
        /// Adds a module; a module of the same type registered before (an earlier run) is shut down and replaced.
        /// </summary>
        public static void RegisterModule(GameFrameworkModule module)
        {
            for (int i = s_Modules.Count - 1; i >= 0; i--)
            {
                if (s_Modules[i].GetType() == module.GetType())
                {
                    GameFrameworkModule old = s_Modules[i];
                    s_Modules.RemoveAt(i);
                    if (old != module)
                    {
                        old.Shutdown();
                    }
                }
            }
            int index = 0;
            while (index < s_Modules.Count && s_Modules[index].Priority >= module.Priority)
            {
                index++;
            }
            s_Modules.Insert(index, module);
        }

        public static T GetModule<T>() where T : GameFrameworkModule
        {
            foreach (GameFrameworkModule module in s_Modules)
            {
                if (module is T)
                {
                    return (T)module;
                }
            }
            return null;
        }

        public static void Update(float elapseSeconds, float realElapseSeconds)
        {
            GameFrameworkModule[] modules = s_Modules.ToArray();
            foreach (GameFrameworkModule module in modules)
            {
                if (s_Modules.Contains(module))
                {
                    module.Update(elapseSeconds, realElapseSeconds);
                }
            }
        }

        /// <summary>
        /// Shuts every module down in reverse order and forgets them and the reference pools.
        /// </summary>
        public static void Shutdown()
        {
            GameFrameworkModule[] modules = s_Modules.ToArray();
            s_Modules.Clear();
            for (int i = modules.Length - 1; i >= 0; i--)
            {
                modules[i].Shutdown();
            }
            ReferencePool.ClearAll();
        }
    }
}
