using System;
using System.IO;
using Example;
using UnityEngine.StandIn;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts from a fresh engine and gets its own asset root in a temporary folder,
    /// holding the loading screen the start opens (copied from the example).
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Root;

        protected GameTest()
        {
            Engine.Reset();
            Root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            UnityEngine.Application.persistentDataPath = Path.Combine(Root, "persistent");
            string resources = Path.Combine(StartScene.FindExampleRoot(), "Assets", "Resources");
            Write("Assets/Resources/loading_1000.prefab", File.ReadAllText(Path.Combine(resources, "loading_1000.prefab")));
            Write("Assets/Resources/UI/Loading.xml", File.ReadAllText(Path.Combine(resources, "UI", "Loading.xml")));
        }

        protected string Write(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Steps frames until the condition holds; false if it never did.</summary>
        protected static bool StepUntil(Func<bool> condition, int maxFrames = 200)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Step();
            }
            return condition();
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
        }
    }
}
