using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// Starts each test on a fresh engine with its own data folder, the way the host starts.
    /// </summary>
    public static class TestGame
    {
        public static void ResetEngine()
        {
            Engine.DataPath = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Engine.Reset();
        }
    }
}
