using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PirateKings.Tests
{
    /// <summary>Each test starts on a fresh engine whose saved data lives in a folder of its own.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "pk-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Engine.Reset();
            Engine.PersistentDataPath = DataFolder;
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }
}
