/*
 * Gives every test a fresh engine and its own temporary PlayerPrefs folder. The constructor
 * creates a uniquely named temp directory and resets EngineLoop onto it with logging silenced.
 * Dispose resets again and deletes the folder, ignoring IOException.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from an empty engine with its own PlayerPrefs folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataPath);
            EngineLoop.LogWriter = _ => { };
            EngineLoop.Reset(DataPath);
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset(DataPath);
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
