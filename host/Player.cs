// The host's part of the Unity player: the folders the engine uses, the scenes, and the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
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
            SeedServer(Path.Combine(AppContext.BaseDirectory, "ServerData"), Environment.GetEnvironmentVariable("AWS_STANDIN_DATA"));
            LoadTerms(Path.Combine(Resources.root, "I2Languages.json"));
        }

        /// <summary>
        /// The game's language source (I2's I2Languages asset): language, then term, then translation, as the
        /// asset holds them; read into the localization stand-in.
        /// </summary>
        static void LoadTerms(string file)
        {
            if (!File.Exists(file)) return;
            JObject languages = JObject.Parse(File.ReadAllText(file));
            foreach (JProperty language in languages.Properties())
            {
                I2.Loc.LocalizationManager.AddTerms(language.Name, language.Value.ToObject<Dictionary<string, string>>());
            }
        }

        /// <summary>
        /// The rows and files the game's server holds before any player comes (the version row, the story files):
        /// copied into the table stand-in's folder where they are not there yet.
        /// </summary>
        static void SeedServer(string from, string to)
        {
            if (!Directory.Exists(from)) return;
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                if (File.Exists(target)) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>Registers the scenes and loads the first one, as the player does at launch.</summary>
        public static void Launch()
        {
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.LoadingScene);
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
