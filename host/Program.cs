using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Does the engine's part: registers the scenes and prefabs, loads scene 0 and runs frames
    /// until the game quits or the time limit (seconds of game time, first argument) has passed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.MaxValue;
            Scenes.Register();
            SceneManager.LoadScene(0);
            Engine.Run(seconds);
            Debug.Log(Engine.QuitRequested ? "The game quit." : "Time limit reached.");
            return 0;
        }
    }
}
