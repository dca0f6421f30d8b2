// The start: a console program that plays the Unity player's part for the game and nothing more.
using System;
using System.IO;
using UnityEngine;

namespace GameHost
{
    public static class Program
    {
        /// <summary>Frames to run when no count is given: two minutes of game time at thirty frames a second.</summary>
        const int DefaultFrames = 3600;

        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : DefaultFrames;
            Player.Prepare(Directory.GetCurrentDirectory());
            Player.Launch();
            int ran = Player.Run(frames);
            Console.WriteLine("Host: ran " + ran + " frames" + (Application.quitRequested ? ", the game quit." : "."));
            // The player ends the process, threads the game started included, as Unity does on quit.
            Environment.Exit(0);
            return 0;
        }
    }
}
