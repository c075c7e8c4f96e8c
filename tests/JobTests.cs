using UnityEngine;
using Xunit;
using Game = CookieClickerNameSpace.CookieClicker;

namespace CookieClicker.Tests
{
    // One test a job of shared/JOBS.md, through the menu's buttons and the clock
    public class JobTests : GameTest
    {
        [Fact]
        public void StartBuildsTheMenuAndRunsTheCpsLoop()
        {
            Game.Clickers = 1;
            Start();

            Assert.Contains("Save file not found", Output.ToString());
            Assert.NotEqual("News!", Label("NewsText"));
            Assert.Equal("CPS 1", Label("CPS"));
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
        }
    }
}
