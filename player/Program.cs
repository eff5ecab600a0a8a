// The player: the host's part of the engine (shared/PLAYER.md). Builds scenes in code, runs frames,
// turns typed commands into input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        // dotnet run --project player [-- <scene>] [--data DIR]
        public static int Main(string[] args)
        {
            string scene = "loader", data = "player-data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else scene = args[i];
            }
            int index = Scenes.Index(scene);
            if (index < 0)
            {
                Console.Error.WriteLine("no scene " + scene);
                return 1;
            }
            Start(index, data);
            bool echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (echo) Console.WriteLine("> " + line);
                var output = Commands.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }

        // Sets up the device (data folder, a 1080 x 1920 screen) and loads the scene of that build index.
        public static void Start(int scene, string data)
        {
            Application.dataPath = Application.persistentDataPath = Path.GetFullPath(data);
            Directory.CreateDirectory(Application.dataPath);
            Screen.width = 1080;
            Screen.height = 1920;
            Scenes.Register();
            SceneManager.LoadScene(scene);
        }
    }
}
