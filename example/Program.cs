// The host's part: starts the game in the engine stand-in and runs its loop until Application.Quit
// (or the frame count given as an argument). --updatable CDN_FOLDER starts the CDN stand-in on that folder
// and runs updatable resource mode against it; --game-server PORT starts the game-server stand-in there.
using System;
using System.Globalization;
using GameFramework.Resource;
using Servers;
using UnityEngine;
using UnityEngine.StandIn;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = -1;
            string cdnFolder = null;
            int gameServerPort = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--updatable")
                {
                    cdnFolder = args[++i];
                }
                else if (args[i] == "--game-server")
                {
                    gameServerPort = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else
                {
                    frames = int.Parse(args[i], CultureInfo.InvariantCulture);
                }
            }

            using (CdnServer cdn = cdnFolder != null ? new CdnServer(cdnFolder) : null)
            using (GameServer gameServer = gameServerPort > 0 ? new GameServer() : null)
            {
                if (cdn != null)
                {
                    cdn.Start();
                    Environment.SetEnvironmentVariable("http_proxy", cdn.ProxyUri);
                }
                if (gameServer != null)
                {
                    gameServer.Start(gameServerPort);
                    Environment.SetEnvironmentVariable("GAME_SERVER_PORT", gameServerPort.ToString(CultureInfo.InvariantCulture));
                }
                StartScene.Build(StartScene.FindExampleRoot(), editorResourceMode: cdn == null,
                    resourceMode: cdn != null ? ResourceMode.Updatable : ResourceMode.Package);
                new GameObject("Player").AddComponent<ConsolePlayer>();
                Engine.RealTime = true;
                Engine.Run(frames);
            }
            return 0;
        }
    }
}
