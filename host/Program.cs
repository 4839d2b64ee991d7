using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Does the engine's part: registers the scenes and prefabs, loads scene 0 and runs frames
    /// until the game quits or the time limit (seconds of game time, first argument) has passed.
    /// Without a limit the frames follow real time.
    /// </summary>
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            Scenes.Register();
            SceneManager.LoadScene(0);
            if (args.Length > 0)
            {
                Engine.Run(float.Parse(args[0], CultureInfo.InvariantCulture), FrameTime);
            }
            while (args.Length == 0 && !Engine.QuitRequested)
            {
                Engine.Tick(FrameTime);
                Thread.Sleep((int)(FrameTime * 1000));
            }
            Debug.Log(Engine.QuitRequested ? "The game quit." : "Time limit reached.");
            return 0;
        }
    }
}
