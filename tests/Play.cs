/*
 * Base class for the scene tests. The constructor points CLASH_PLAYERPREFS at a prefs file of its
 * own, seeds Unity's random generator with 7 and starts the host, so every test opens on the menu
 * with repeatable random results. Dispose fails the test if the engine recorded any exception,
 * then deletes the file. Parallel runs are disabled because the environment variable and the
 * static Host and Engine state are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClashOfGalaxies.Tests
{
    /// <summary>Each test starts the host on the Menu, with its own PlayerPrefs file.</summary>
    public abstract class Play : IDisposable
    {
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "clash-" + Guid.NewGuid() + ".json");

        protected Play()
        {
            // Set before the host starts, so the started host uses this test's file.
            Environment.SetEnvironmentVariable("CLASH_PLAYERPREFS", prefsFile);
            UnityEngine.Random.InitState(7);
            Host.Host.Start();
        }

        public void Dispose()
        {
            Assert.Empty(Engine.Exceptions);
            File.Delete(prefsFile);
        }

        protected static string Do(params string[] commands) => string.Join("\n", commands.Select(Host.Host.Execute));
        protected static GameObject Find(string name) => Engine.AllObjects.FirstOrDefault(o => o.name == name);
        /// <summary>
        /// A name that is not found counts as hidden; Get and Text, by contrast, fail on an unknown
        /// name.
        /// </summary>
        protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
        protected static T Get<T>(string name) => Find(name).GetComponent<T>();
        protected static string Text(string name) => Get<TMPro.TextMeshProUGUI>(name).text;
        protected static PlayerData Data => DataManager.Instance.PlayerData;
        protected static int Clicks => SoundManager.Instance.GetComponent<AudioSource>().OneShots.Count(c => c.name == "click_button");

        /// <summary>From the Menu through the loading and select screens into the level.</summary>
        protected static void StartLevel(string select = "1 Mars Jupiter DamageShield CrescentLight IncreasePowerLevel 1")
        {
            Do("click BtnPlay", "wait 3");
            Assert.StartsWith("loading", Do("select " + select));
            Do("wait 3");
            Assert.Equal("GamePlay", UnityEngine.SceneManagement.SceneManager.ActiveScene);
        }

        /// <summary>Runs until the condition holds, failing after the given seconds.</summary>
        protected static void Until(Func<bool> condition, float seconds = 30f)
        {
            // The condition is checked before every step, so one already true returns without
            // advancing time; otherwise time advances one FrameTime per step until the limit.
            for (float t = 0; !condition(); t += Host.Host.FrameTime)
            {
                Assert.True(t < seconds, "timed out");
                Engine.Step(Host.Host.FrameTime);
            }
        }

        /// <summary>Screen pixels of a world position.</summary>
        protected static string Pixels(Vector3 world)
        {
            Vector3 p = Camera.main.WorldToScreenPoint(world);
            return $"{p.x:F0} {p.y:F0}";
        }
    }
}
