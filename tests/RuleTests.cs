/*
 * Checks the timed rules the jobs depend on: how long an unclicked golden cookie stays, the
 * ten-second price refresh, and when sugar lumps start to grow and how mature ones are harvested.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Game = CookieClickerNameSpace.CookieClicker;

namespace CookieClicker.Tests
{
    // The rules and branches that the jobs rest on
    public class RuleTests : GameTest
    {
        [Fact]
        public void AnUnclickedGoldenCookieGoesAfterFourteenSeconds()
        {
            Start();
            Game.nextSpawnTime = Time.time;
            Engine.Run(1);
            Assert.True(Game.goldenCookieSpawned);

            // One second spawns the cookie; fourteen more remove it unclicked and reset the button
            // label.
            Engine.Run(14);
            Assert.False(Game.goldenCookieSpawned);
            Assert.Equal("No golden cookie here currently :(", Label("Golden Cookie"));
        }

        [Fact]
        public void PricesFollowTheCurrentCountsEveryTenSeconds()
        {
            Start();
            Game.Cookies = 100;
            Press("Buy Clicker");
            Press("Buy Clicker");
            Engine.Run(10);

            // Right after two buys the price is 21; the ten-second refresh recomputes it from the
            // count as 15 × 1.15² ≈ 19.84.
            Assert.Equal(15 * 1.15f * 1.15f, Game.ClickerPrice, 0.001f);
        }

        [Fact]
        public void SugarLumpsGrowPastABillionAndMatureOnesAreAFiftyFiftyHarvest()
        {
            Game.SugarLumpsCanGrow = false;
            // Over a billion all-time cookies at Start let lumps grow and put the first fall a day
            // ahead, to within 2 seconds.
            Game.totalCookies = 1000000001;
            Start();
            Assert.True(Game.SugarLumpsCanGrow);
            Assert.Equal(Game.GetUnixTime() + 86400, Game.FallTime, 2f);

            Game.SugarLumps = 0;
            Game.SugarLumpMature = Game.SugarLumpRipe = false;
            for (int i = 0; i < 20; i++)
            {
                // Two hours to the fall makes the lump mature but not ripe, so no press leaves it
                // ripe.
                Game.FallTime = Game.GetUnixTime() + 7200;
                Press("Sugar Lumps");
                Assert.False(Game.SugarLumpRipe);
            }
            // Each try logs how it went, and the next lump falls a day later
            int failed = Regex.Matches(Output.ToString(), "Failed harvesting mature sugar lump").Count;
            Assert.Equal(20, Game.SugarLumps + failed);
            Assert.Equal(Game.GetUnixTime() + 86400, Game.FallTime, 2f);
        }
    }
}
