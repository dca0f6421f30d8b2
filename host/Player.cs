// The host's part of the Unity player: the folders the engine uses, the scenes, and the frame loop.
using System;
using System.IO;
using UnityEngine;

namespace GameHost
{
    public static class Player
    {
        /// <summary>Points the engine's folders at this machine unless the environment already did.</summary>
        public static void Prepare(string workFolder)
        {
            SetDefault("UNITY_PERSISTENT_DATA_PATH", Path.Combine(workFolder, "run", "persistent"));
            SetDefault("AWS_STANDIN_DATA", Path.Combine(workFolder, "run", "dynamodb"));
            Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        static void SetDefault(string name, string value)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name))) Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>Steps frames until the game quits or the count runs out; answers the frames run.</summary>
        public static int Run(int frames)
        {
            int ran = 0;
            while (ran < frames && !Application.quitRequested)
            {
                PlayerLoop.Step();
                ran++;
            }
            return ran;
        }
    }
}
