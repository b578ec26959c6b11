using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        public Player Player;
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public GameRun(string server = null)
        {
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("GAME_DATA", dataFolder);
            Environment.SetEnvironmentVariable("GAME_SERVER", server);
            NewProcess();
        }

        // A new process of the host: no scenes, the game's static state as a process starts with it, and a new player.
        void NewProcess()
        {
            SceneManager.Reset();
            RestoreStatics();
            Player = new Player(Output);
        }

        // The game's static state as a new process starts it: kept from the first run, given back to every later one.
        static Dictionary<FieldInfo, object> statics;

        static void RestoreStatics()
        {
            IEnumerable<FieldInfo> fields = typeof(ScoreManager).Assembly.GetTypes().Concat(typeof(Prime31.IAP).Assembly.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine") && t.Namespace != "Server"))
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsGenericParameter);
            if (statics == null)
            {
                statics = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
                return;
            }
            foreach (KeyValuePair<FieldInfo, object> field in statics)
            {
                if (field.Value is UnityEngine.Events.UnitySerializedEvent e)
                {
                    e.RemoveAllListeners();
                }
                field.Key.SetValue(null, Copy(field.Value));
            }
        }

        static object Copy(object value)
        {
            return value is Array a ? a.Clone() : value is System.Collections.IList list && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), list) : value;
        }

        // The host quits and starts again on the same data folder; a later start goes home by itself.
        public GameRun Restart()
        {
            NewProcess();
            Player.Start();
            return Run("wait 3.5", "frames 2", "wait 1");
        }

        public GameRun Run(params string[] commands)
        {
            foreach (string c in commands)
            {
                Player.Run(c);
            }
            return this;
        }

        // The first start, the consent accepted, and the home screen up.
        public GameRun Home()
        {
            Player.Start();
            return Run("wait 3.5", "call Intro.AcceptRALVENIXPrivayPolicy", "frames 2", "wait 1");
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
