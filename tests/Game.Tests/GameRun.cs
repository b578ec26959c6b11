using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One fresh run of the game per test: its own data folder, the host's scene table, and the output it printed.
    public sealed class GameRun : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Player Player;
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameRun(string server = null)
        {
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("GAME_DATA", dataFolder);
            Environment.SetEnvironmentVariable("GAME_SERVER", server);
            SceneManager.Reset();
            Player = new Player(Output);
        }

        public GameRun Run(params string[] commands)
        {
            foreach (string c in commands)
            {
                Player.Run(c);
            }
            return this;
        }

        public bool Active(string name)
        {
            GameObject go = SceneManager.AllLiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            return go != null;
        }

        public bool Printed(string line)
        {
            return Output.ToString().Contains(line);
        }

        public void Dispose()
        {
            SceneManager.Reset();
            Directory.Delete(dataFolder, true);
        }
    }
}
