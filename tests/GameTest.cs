using System;
using System.IO;
using System.Linq;
using Configgy;
using CookieClickerNameSpace;
using UnityEngine;
using Xunit;

// CookieClicker keeps its state in static fields: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CookieClicker.Tests
{
    // Each test: a new game in a temporary data folder, started and played as the host and a player would
    public abstract class GameTest : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        /// <summary>
        /// A fresh folder for each test, so one test's save is never loaded by another.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "cookieclicker-" + Guid.NewGuid());
        protected string SaveFile => Path.Combine(DataFolder, "BepInEx/plugins/CookieClicker/Saves/playerData.json");

        protected GameTest()
        {
            // The HUD and the game's logs both end on the console, so tests read them from Output.
            Console.SetOut(Output);
            Application.dataPath = Path.Combine(DataFolder, "ULTRAKILL_Data");
            // These counters are static and outlive a test, so each test zeroes the ones it reads
            // before Start.
            CookieClickerNameSpace.CookieClicker.Cookies = CookieClickerNameSpace.CookieClicker.totalCookies = 0;
            CookieClickerNameSpace.CookieClicker.Clickers = CookieClickerNameSpace.CookieClicker.Gradmas = 0;
            CookieClickerNameSpace.CookieClicker.GoldenCookie7X = false;
            CookieClickerNameSpace.CookieClicker.GoldenCookie7XTimer = 0;
            _Towers.Seconds = 0;
        }

        // BepInEx adds the plug-in to a new GameObject; Unity runs its Start in the first frame
        protected void Start()
        {
            // Clears behaviours and coroutines left by an earlier test, so that only this game's
            // loop runs.
            Engine.Reset();
            new GameObject("CookieClicker").AddComponent<_Towers>();
            Engine.RunFrame();
        }

        protected ConfigElement Element(string name) => _Towers.configBuilder.Elements.Single(element => element.Name == name);

        protected void Press(string name) => ((ConfigButton)Element(name)).Press();

        // The label as the menu shows it, its whitespace collapsed
        protected string Label(string name) => string.Join(" ", Element(name).Label.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        public void Dispose()
        {
            Console.SetOut(console);
            if (Directory.Exists(DataFolder))
            {
                // The save sits several folders deep, so the delete must be recursive.
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
