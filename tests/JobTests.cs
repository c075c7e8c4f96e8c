/*
 * Plays each job through the menu that Start builds. A test sets static game fields, calls Start
 * to run the plug-in's first frame, then presses buttons by element name, picks dropdown options
 * and advances the clock with Engine.Run, whose 50 ms frames resume coroutines as their waits end.
 * Assertions read the game's static fields, the labels with whitespace collapsed, the captured
 * console and the save file in the test's own temporary data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Configgy;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Game = CookieClickerNameSpace.CookieClicker;

namespace CookieClicker.Tests
{
    // One test a job of shared/JOBS.md, through the menu's buttons and the clock
    public class JobTests : GameTest
    {
        /// <summary>
        /// The data folder is new for each test, so no save exists and Start reports its absence.
        /// Clickers is set before Start so the first frame already counts one clicker, and one
        /// second of clock then adds exactly one cookie at CPS 1.
        /// </summary>
        [Fact]
        public void StartBuildsTheMenuAndRunsTheCpsLoop()
        {
            Game.Clickers = 1;
            Start();

            Assert.Contains("Save file not found", Output.ToString());
            Assert.NotEqual("News!", Label("NewsText"));
            Assert.Equal("CPS 1", Label("CPS"));
            // StartsWith, since the price that follows the count is left unchecked here.
            Assert.StartsWith("Buy Clicker, Amount Owned 1 ", Label("Buy Clicker"));
            Assert.Equal("Buy Grandma, Amount Owned 0 100", Label("Buy Grandma"));
            Assert.Equal("Buy Farm, Amount Owned 0 1100", Label("Buy Farm"));
            Assert.Equal("Buy Mine, Amount Owned 0 12000", Label("Buy Mine"));
            Assert.Equal("Buy Factory, Amount Owned 0 130000", Label("Buy Factory"));
            Assert.Equal("Buy Bank, Amount Owned 0 1400000", Label("Buy Bank"));
            Assert.Equal("Buy Templ, Amount Owned 0 20000000", Label("Buy Temple"));
            Assert.Equal("Golden Cookie", Element("Golden Cookie").Name);
            Assert.Equal("Cookies", Element("Cookies").Name);
            long cookies = Game.Cookies;
            Engine.Run(1);
            Assert.Equal(cookies + 1, Game.Cookies);
            // The cookie's text colour, with each 0–255 channel divided by 255 because Color takes
            // values from 0 to 1.
            Assert.Equal(new Color(111 / 255f, 78 / 255f, 55 / 255f), ((ConfigButton)Element("Cookies")).GetButtonLabel().color);
        }

        [Fact]
        public void ClickingTheCookieCountsIt()
        {
            Start();
            Press("Cookies");
            Press("Cookies");

            Assert.Equal(2, Game.Cookies);
            Assert.Equal("2 Cookies", Label("Cookies"));
            Assert.Equal(new Color(111 / 255f, 78 / 255f, 55 / 255f), ((ConfigButton)Element("Cookies")).GetButtonLabel().color);
        }

        [Fact]
        public void BuyingATowerChargesItsPriceAndRaisesIt()
        {
            Start();
            Game.Cookies = 100;
            Press("Buy Clicker");
            Press("Buy Clicker");

            Assert.Equal(2, Game.Clickers);
            // Two clicker buys from 100 cookies leave 67 and raise the next price to 21, which the
            // label prints after the count.
            Assert.Equal(67, Game.Cookies);
            Assert.Equal(21, Game.ClickerPrice);
            Assert.Equal(2, Game.cps);
            Assert.Equal("Buy Clicker, Amount Owned 2 21", Label("Buy Clicker"));

            // 67 cookies are short of the grandma's 100, so the buy only logs and charges nothing.
            Press("Buy Grandma");
            Assert.Equal(0, Game.Gradmas);
            Assert.Equal(67, Game.Cookies);
            Assert.Contains("Not Enough money", Output.ToString());
        }

        [Fact]
        public void SellingLowersTheCountOfThePickedTower()
        {
            Start();
            Game.Cookies = 1000;
            Press("Buy Clicker");
            Press("Buy Clicker");
            Press("Buy Clicker");
            Press("Buy Grandma");
            // Pick returns false for a text that is not an option, so asserting true also checks
            // the option's exact wording.
            var towerType = (ConfigDropdown<string>)Element("Tower Type");

            Assert.True(towerType.Pick("Sell Grandma/s"));
            Press("Sell 1");
            Assert.Equal(0, Game.Gradmas);
            Assert.Equal(3, Game.Clickers);

            Assert.True(towerType.Pick("Sell Clicker/s"));
            Press("Sell 1");
            Assert.Equal(2, Game.Clickers);
            Assert.Equal(2, Game.cps);
            // Selling sets the clicker price to 25 × 0.85 = 21.25, which the label prints as is.
            Assert.Equal(25 * 0.85f, Game.ClickerPrice);
            Assert.Equal("Buy Clicker, Amount Owned 2 21.25", Label("Buy Clicker"));

            // Sell 10 with two clickers leaves none and logs the shortage; Sell 100 with none then
            // changes neither the cookies nor the price.
            Press("Sell 10");
            Assert.Equal(0, Game.Clickers);
            Assert.Contains("Not enough Clickers", Output.ToString());
            long cookies = Game.Cookies;
            float price = Game.ClickerPrice;
            Press("Sell 100");
            Assert.Equal(0, Game.Clickers);
            Assert.Equal(cookies, Game.Cookies);
            Assert.Equal(price, Game.ClickerPrice);
        }

        [Fact]
        public void TheCpsLoopMakesCookiesAndSaves()
        {
            Game.Gradmas = 1;
            Start();
            long cookies = Game.Cookies;
            long total = Game.totalCookies;
            Engine.Run(3);

            // One grandma makes 3 cookies a second, so 3 seconds add 9 to both the current and the
            // all-time count; by 10 seconds of clock a save file has been written.
            Assert.Equal(cookies + 9, Game.Cookies);
            Assert.Equal(total + 9, Game.totalCookies);
            Engine.Run(7);
            Assert.True(File.Exists(SaveFile));
        }

        [Fact]
        public void NewsComesFromThePoolsThatAreUnlocked()
        {
            Start();
            // 50 cookies unlock the raccoon message but not the family one, and grandma-signed
            // news needs a grandma; 1000 presses collect the distinct labels that the random picks
            // produce.
            Game.Cookies = 50;
            var news = new HashSet<string>();
            for (int i = 0; i < 1000; i++)
            {
                Press("NewsText");
                news.Add(Element("NewsText").Label);
            }
            Assert.Contains("Your first batch goes in the trash. The neighborhood raccoon barely touches it.", news);
            Assert.DoesNotContain("Your family accepts to try some of your cookies.", news);
            Assert.DoesNotContain(news, message => message.EndsWith("-grandma"));

            Game.Gradmas = 1;
            for (int i = 0; i < 1000; i++)
            {
                Press("NewsText");
                news.Add(Element("NewsText").Label);
            }
            Assert.Contains(news, message => message.EndsWith("-grandma"));
        }

        [Fact]
        public void AGoldenCookieMultipliesCpsForNinetySeconds()
        {
            Game.Clickers = 1;
            Start();
            Press("Golden Cookie");
            Assert.Equal("No golden cookie here currently :(", Label("Golden Cookie"));
            Assert.False(Game.GoldenCookie7X);

            // Setting the spawn time to the clock's current value makes a golden cookie due, so
            // the next second of frames spawns it.
            Game.nextSpawnTime = UnityEngine.Time.time;
            Engine.Run(1);
            Assert.Equal("Golden Cookie!", Label("Golden Cookie"));
            Press("Golden Cookie");
            Assert.Contains("[HUD] Clicked Golden Cookie!", Output.ToString());
            Engine.Run(1);
            // With one clicker the 7× multiplier gives CPS 7.
            Assert.Equal(7, Game.cps);

            // Ninety more seconds end the multiplier; one further second lets the CPS fall back to
            // 1.
            Engine.Run(90);
            Assert.False(Game.GoldenCookie7X);
            Engine.Run(1);
            Assert.Equal(1, Game.cps);
        }

        [Fact]
        public void ASaveRoundTripsTheWhitelistedFields()
        {
            Start();
            Game.Cookies = 1234;
            Game.Clickers = 3;
            Game.SugarLumpsCanGrow = true;
            Game.FallTime = 42;
            Game.SugarLumps = 2;
            // Ten seconds of clock reach a save; the three clickers keep adding cookies meanwhile,
            // so the cookie count is checked against the file rather than against 1234.
            Engine.Run(10);
            JObject saved = JObject.Parse(File.ReadAllText(SaveFile));
            Assert.Equal(3, (int)saved["Clickers"]);

            // Zeroing the fields first shows that LoadPlayerData, not leftover state, brings each
            // value back.
            Game.Cookies = Game.Clickers = 0;
            Game.SugarLumpsCanGrow = false;
            Game.FallTime = 0;
            Game.SugarLumps = 0;
            Game.LoadPlayerData();
            Assert.Equal((long)saved["Cookies"], Game.Cookies);
            Assert.Equal(3, Game.Clickers);
            Assert.True(Game.SugarLumpsCanGrow);
            Assert.Equal(42, Game.FallTime);
            Assert.Equal(2, Game.SugarLumps);
        }

        [Fact]
        public void ARestartRestoresTheTowerPrices()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            // A save with 10 clickers: Start rebuilds the price as 15 × 1.15¹⁰ ≈ 60.68 rather than
            // the base price, and the next buy charges 60.
            File.WriteAllText(SaveFile, "{ \"Clickers\": 10, \"Cookies\": 100 }");
            Start();

            float price = 15 * (float)Math.Pow(1.15, 10);
            Assert.Equal(price, Game.ClickerPrice, 0.01f);
            Assert.Equal("Buy Clicker, Amount Owned 10 " + Game.ClickerPrice, Label("Buy Clicker"));
            long cookies = Game.Cookies;
            Press("Buy Clicker");
            Assert.Equal(cookies - 60, Game.Cookies);
        }

        [Fact]
        public void ARipeSugarLumpIsSurelyHarvested()
        {
            Game.SugarLumpsCanGrow = true;
            Game.SugarLumps = 0;
            Game.SugarLumpMature = Game.SugarLumpRipe = false;
            // With the fall a full day away the harvest fails, and the label shows the count with
            // the failure.
            Game.FallTime = Game.GetUnixTime() + 86400;
            Start();
            Press("Sugar Lumps");
            Assert.Equal("Sugar lumps 0. Failed harvesting sugar lump", Label("Sugar Lumps"));

            // With the fall half an hour away the lump counts as ripe and the harvest succeeds.
            Game.FallTime = Game.GetUnixTime() + 1800;
            Press("Sugar Lumps");
            Assert.Equal(1, Game.SugarLumps);
            Assert.Contains("Sucsesfully harvested ripe sugar lump", Output.ToString());

            // The next lump only falls a day later
            Press("Sugar Lumps");
            Assert.Equal(1, Game.SugarLumps);
        }

        [Fact]
        public void TheCpsButtonOnlyShowsTheCps()
        {
            Game.Gradmas = 2;
            Start();
            long cookies = Game.Cookies;
            Press("CPS");

            // Two grandmas give CPS 6; pressing the button only refreshes its label, and with no
            // frame run the cookies stay the same.
            Assert.Equal("CPS 6", Label("CPS"));
            Assert.Equal(cookies, Game.Cookies);
        }
    }
}
