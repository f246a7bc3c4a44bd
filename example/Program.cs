// The host's part: starts the game in the engine stand-in and runs its loop until Application.Quit
// (or the frame count given as the first argument).
using UnityEngine.StandIn;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : -1;
            StartScene.Build(StartScene.FindExampleRoot());
            Engine.Run(frames);
            return 0;
        }
    }
}
