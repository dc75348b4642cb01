// One game host for the whole test process, and the few steps the tests share.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Config;
using Host;
using Managers;
using Misc;
using Unity;
using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Fails a test whose frames logged an error (the engine stand-in logs script exceptions and goes on).</summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest() { _ = G.Host; G.Errors.Clear(); }
        public void Dispose() => Assert.True(G.Errors.Count == 0, string.Join("\n", G.Errors));
    }

    static class G
    {
        static GameHost _host;
        public static readonly StringWriter Out = new StringWriter();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> Log = new List<string>();

        public static GameHost Host
        {
            get
            {
                if (_host != null) return _host;
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                var data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
                Application.persistentDataPath = data;
                AppDomain.CurrentDomain.ProcessExit += (_, _) => { if (Directory.Exists(data)) Directory.Delete(data, true); };
                Application.logMessageReceived += (text, _, type) => (type == LogType.Log || type == LogType.Warning ? Log : Errors).Add(text);
                _host = new GameHost(Out);
                _host.Start();
                return _host;
            }
        }

        public static DiContainer Project => ProjectContext.Instance.Container;

        /// <summary>Loads a scene fresh, as Play does: the difficulty, flags and contexts reset, random seeded.</summary>
        public static void Load(string scene, int level = 2, bool justStarted = true)
        {
            Time.timeScale = 1;
            Difficulty.levelNum = level;
            GlobalVariables.GameJustStarted = justStarted;
            GlobalVariables.GameEnded = false;
            Project.Resolve<StepmotherConfig>().SlowStepmother = 1;
            UnityEngine.Random.InitState(7);
            Project.ResolveId<IPersistManager>("GlobalPersistManager").ResetContext();
            Engine.LoadScene(scene);
            GameHost.Frames(1);
            AudioSource.PlayLog.Clear();
        }

        public static void Run(params string[] commands)
        {
            foreach (var c in commands)
            {
                Out.GetStringBuilder().Clear();
                Host.Run(c);
                Assert.DoesNotContain("error:", Out.ToString());
            }
        }

        public static GameObject O(string name) => GameHost.Find(name);
        public static T C<T>(string name) where T : Component => O(name).GetComponent<T>();
        public static bool Shown(string name) => O(name).activeInHierarchy;
        public static string View(string group) => ViewController.CurrentItem(group);
        public static bool Heard(string clip) => AudioSource.PlayLog.Exists(s => s.Contains(clip));
        public static PlayerController Player => C<PlayerController>("Player");
        public static HandsController Hands => C<HandsController>("Hands");
        public static StepmotherController Mother => C<StepmotherController>("Stepmother");
        public static string General => StateReport.EnemyState(Mother, "_generalStates");
        public static string Simple => StateReport.EnemyState(Mother, "_simpleStates");

        /// <summary>Sets the player down at a spot, with frames for the triggers to see it.</summary>
        public static PlayerController Put(Vector3 at)
        {
            Player.transform.position = at;
            GameHost.Frames(2);
            return Player;
        }

        /// <summary>Goes to an item and picks it up.</summary>
        public static void Hold(string item)
        {
            var at = O(item).transform.position;
            Put(new Vector3(at.x - 0.4f, 0, at.z));
            Run("click PickUpBtn");
            Assert.Equal(item, Hands.Item?.name);
        }

        /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
        public static bool Until(Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds / GameHost.FrameTime && !done(); i++) GameHost.Frames(1);
            return done();
        }

        /// <summary>The player's first move; she enters after her wait and patrols.</summary>
        public static void EnemyIn()
        {
            Run("joystick 0 10", "joystick release");
            Assert.True(Until(() => General == "stPatroling", 8), General);
        }

        /// <summary>Hides the player in the wardrobe.</summary>
        public static void Hide()
        {
            Put(O("Wardrobe").transform.position + new Vector3(-0.5f, 0, 0));
            Run("click HidePlayerBtn");
            Assert.True(Player.Model.IsHidden);
        }

        /// <summary>Stands the player in front of her until she catches them.</summary>
        public static void Caught()
        {
            var m = Mother.transform;
            Put(m.position + m.forward * 3);
            Assert.True(Until(() => GlobalVariables.GameEnded, 5), General);
        }
    }
}
