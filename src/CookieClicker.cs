/*
 * Runs an idle cookie-clicking game from static state: click counts, tower counts, prices, cookies
 * per second, sugar-lump and golden-cookie timers. Configgy buttons in the mod menu call handlers
 * through their lambdas. Each handler changes the shared static fields and then refreshes button
 * text through UpdateButtonLabel, which looks up a button by a fixed index (99 cookies, 100 CPS,
 * 103 golden cookie, 105 sugar lumps, 3–9 the buy buttons). Sugar-lump ripening uses wall-clock
 * Unix seconds, while golden-cookie spawning uses Unity's Time.time. Saving and loading copy a
 * whitelist of static fields to and from a JSON file by reflection.
 */
using BepInEx.Configuration;
using Configgy;
using Configgy.UI.Template;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace CookieClickerNameSpace
{
    /// <summary>
    /// Nearly all game state is static. The save and load paths create throwaway instances only to
    /// hand to reflection, and every whitelisted field they touch is static, so the instance passed
    /// in does not affect which values are read or written.
    /// </summary>
    public class CookieClicker
    {
        public _Towers TowersGM;
        public GameObject TowersGameObj;
        /// <summary>
        /// The seven members line up with TowerTypeMapping, GetTowerCount and GetTowerPrice, and
        /// each of those has a case for every member.
        /// </summary>
        public enum TowerType
        {
            Clicker,
            Grandma,
            Farm,
            Mine,
            Factory,
            Bank,
            Temple
        }
        /// <summary>
        /// Cookies is the spendable balance that purchases subtract from and sales add to. In this
        /// class, totalCookies is raised only by ClickCookie.
        /// </summary>
        public static long Cookies = 0;
        public static long totalCookies = 0;
        public static int Clickers;
        public static int Gradmas;
        public static int Farms;
        public static int Mines;
        public static int Factorys;
        public static int Banks;
        public static int Temples;
        //Dropdown Values
        private const string SellClickers = "Sell Clicker/s";
        private const string SellGrandmas = "Sell Grandma/s";
        private const string SellFarms = "Sell Farm/s";
        private const string SellMine = "Sell Mine/s";
        private const string SellFactorys = "Sell Factory/s";
        private const string SellBank = "Sell Bank/s";
        private const string SellTemple = "Sell Temple/s";
      
        //Variables
        public static bool SugarLumpsCanGrow = false;
        /// <summary>
        /// Unix seconds marking the next full growth point. A lump counts as mature from FallTime
        /// minus 4 hours and as ripe from FallTime minus 1 hour.
        /// </summary>
        public static long FallTime = 0;
        public static bool SugarLumpMature = false;
        public static bool SugarLumpRipe = false;
        public static int SugarLumps = 0;
        public static bool GoldenCookie7X = false;
        public static float GoldenCookie7XTimer=0;
        public static bool goldenCookieSpawned=false;
        public static float goldenCookieTimer=0f;
        /// <summary>
        /// Compared against UnityEngine.Random.value, which lies in 0..1. With this value above 1,
        /// every roll in GoldenRoll passes once nextSpawnTime is reached.
        /// </summary>
        public float baseChancePerSec=1000.005f;
        /// <summary>
        /// Seconds bounds passed to Random.Range to pick the delay until the next golden-cookie
        /// spawn check.
        /// </summary>
        public float minSpawnTime = 40f;
        public float maxSpawnTime = 620f;
        /// <summary>
        /// A Time.time threshold. It starts at 0, so the first GoldenRoll call spawns a cookie
        /// straight away.
        /// </summary>
        public static float nextSpawnTime;

        public static ConfigBuilder configBuilder { get; private set; }

        // Start ------------------------------------------------------------------------------------------
        public static bool GameStarted = false;
        public static long StartTime = 0;
        // Start Of Buttons -------------------------------------------------------------------------------
        // Start Button --------------------------
        // News Text
        [Configgable("", "NewsText")]
        public static ConfigButton newsText = new ConfigButton(() => { StartNewsMessage(); }, "News!");
        [Configgable("", "CPS")]
        // CPS Lister
        public static ConfigButton CPSLister = new ConfigButton(() => { Nothing(); }, "CPS");
        [Configgable("", "Cookies")]
        // Cookies Button
        public static ConfigButton CookiesLister = new ConfigButton(() => { ClickCookie(); }, "Cookies");
       
        /// <summary>
        /// The lambda calls BuyClicker. This button is index 3 in GetButtonType, and the buy
        /// handlers rewrite its label with the owned count and the new price.
        /// </summary>
        [Configgable("Buy Towers", "Buy Clicker")]
        // Clicker Button
        public static ConfigButton Buy_Clicker = new ConfigButton(() => { BuyClicker(); }, "Buy Clicker \n" + ClickerPrice.ToString());
        public static float ClickerPrice = 15;
        /// <summary>
        /// Captures the starting price of 15, because this initializer runs after ClickerPrice's.
        /// UpdateOtherValues restores this value when no clickers are owned. The other Default
        /// fields below work the same way for their towers.
        /// </summary>
        public static float DefaultClickerPrice = ClickerPrice;
        /// <summary>
        /// Cookies per second added for each clicker owned. CalculateCPS multiplies it by the
        /// clicker count.
        /// </summary>
        public static float Clicker_CPS = 1;
        public static float DefaultClicker_CPS = Clicker_CPS;
        [Configgable("Buy Towers", "Buy Grandma")]
        // Grandma Button
        public static ConfigButton Buy_Grandma = new ConfigButton(() => { BuyGrandma(); }, "Buy Grandma \n" + GrandmaPrice.ToString());
        public static float GrandmaPrice = 100;
        public static float DefaultGrandmaPrice = GrandmaPrice;
        public static float Gradmas_CPS = 3;
        public static float DefaultGradmas_CPS = Gradmas_CPS;
        [Configgable("Buy Towers", "Buy Farm")]
        // Farm Button
        public static ConfigButton Farm = new ConfigButton(() => { BuyFarm(); }, "Buy Farm \n" + FarmPrice.ToString());
        public static float FarmPrice = 1100;
        public static float DefaultFarmPrice = FarmPrice;
        public static float Farm_CPS = 8;
        public static float DefaultFarm_CPS = Farm_CPS;
        [Configgable("Buy Towers", "Buy Mine")]
        // Mine Button
        public static ConfigButton Mine = new ConfigButton(() => { BuyMine(); }, "Buy Mine \n" + MinePrice.ToString());
        public static float MinePrice = 12000;
        public static float DefaultMinePrice = MinePrice;
        public static float Mine_CPS = 47;
        public static float DefaultMine_CPS = Mine_CPS;
        [Configgable("Buy Towers", "Buy Factory")]
        // Factory Button
        public static ConfigButton Factory = new ConfigButton(() => { BuyFactory(); }, "Buy Factory \n" + FactoryPrice.ToString());
        public static float FactoryPrice = 130000;
        public static float DefaultFactoryPrice = FactoryPrice;
        public static float Factory_CPS = 260;
        public static float DefaultFactory_CPS = Factory_CPS;
        [Configgable("Buy Towers", "Buy Bank")]
        // Bank Button
        public static ConfigButton Bank = new ConfigButton(() => { BuyBank(); }, "Buy Bank \n" + BankPrice.ToString());
        public static float BankPrice = 1400000;
        public static float DefaultBankPrice = BankPrice;
        public static float Bank_CPS = 1400;
        public static float DefaultBank_CPS = Bank_CPS;
        [Configgable("Buy Towers", "Buy Temple")]
        // Temple Button
        public static ConfigButton Temple = new ConfigButton(() => { BuyTemple(); }, "Buy Temple \n" + TemplePrice.ToString());
        public static float TemplePrice = 20000000;
        public static float DefaultTemplePrice = TemplePrice;
        public static float Temple_CPS = 7800;
        public static float DefaultTemple_CPS = Temple_CPS;
        // Selling -------------------------------------
        // Dropdown 
        private static string[] TowerTypes = new string[]
{
            SellClickers,
            SellGrandmas,
            SellFarms,
            SellMine,
            SellFactorys,
            SellBank,
            SellTemple
};
        /// <summary>
        /// The selected string must match a key of TowerTypeMapping for SellTower to act. Any other
        /// value skips the sale, but the CPS recount still runs.
        /// </summary>
        [Configgable("Sell Towers", "Tower Type")]
        private static ConfigDropdown<string> SelectedTT = new ConfigDropdown<string>(TowerTypes);
        private static TowerType SellTowerTypeControl;

        // Buttons
        [Configgable("Sell Towers", "Sell 1")]
        private static ConfigButton Sell_1 = new ConfigButton(() => { SellTower1(); }, "Sell 1");
        [Configgable("Sell Towers", "Sell 10")]
        private static ConfigButton Sell_10 = new ConfigButton(() => { SellTower10(); }, "Sell 10");
        [Configgable("Sell Towers", "Sell 100")]
        private static ConfigButton Sell_100 = new ConfigButton(() => { SellTower100(); }, "Sell 100");
        // Sugar Lump Buttons--------------------------
        [Configgable("", "Sugar Lumps")]
        public static ConfigButton SLumps = new ConfigButton(() => { CollectSugarLump(); }, "Sugar Lumps");
        // Golden Cookie ---------------------------------
        [Configgable("", "Golden Cookie")]
        public static ConfigButton GCookie = new ConfigButton(() => { ClickGoldenCookie(); }, "Golden Cookie");

        // End Of Buttons-------------------------------------------------------------------------------
        public static float cps = 0;
        /// <summary>
        /// Maps each dropdown label back to its enum value. The keys are the same constants used to
        /// fill the dropdown, so every option resolves.
        /// </summary>
        private static Dictionary<string, TowerType> TowerTypeMapping = new Dictionary<string, TowerType>
{
    { SellClickers, TowerType.Clicker },
    { SellGrandmas, TowerType.Grandma },
    { SellFarms, TowerType.Farm },
    { SellMine, TowerType.Mine },
    { SellFactorys, TowerType.Factory },
    { SellBank, TowerType.Bank },
    { SellTemple, TowerType.Temple },
};
        //End of Variables
        private static GameManager gameManager;

        // News Text
        private static void StartNewsMessage()
        {
            TickerMessages.GetRandomNewsMessage(Cookies);
        }
        // CPS Lister
        private static void Nothing()
        {
        }
       
        // Selling -------------------------------------
        private static void SellTower1()
        {
            // The three sell buttons differ only in the amount they forward to SellTower.
            SellTower(1);
        }
        private static void SellTower10()
        {
            SellTower(10);
        }
        private static void SellTower100()
        {
            SellTower(100);
        }

        // Sugar Lump ------------------------------


        public static void CollectSugarLump()
        {
            // Growth is checked only while SugarLumpsCanGrow is set. Otherwise the mature and ripe
            // flags keep whatever values they already had.
            if (SugarLumpsCanGrow == true)
            {
                // Example: if a lump was harvested at Unix time T, FallTime is T+86400, so the
                // lump matures at T+72000 (20 h) and ripens at T+82800 (23 h).
                long MatureTime = RemoveTimeToUnix(FallTime, 0, 0, 4, 0, 0);
                long TimeNow = GetUnixTime();
                if (TimeNow >= MatureTime)
                {
                    SugarLumpMature = true;
                    Log("Sugar lump is mature");
                    // Ripe is tested only inside the mature branch. Ripe time is 3 hours later
                    // than mature time, so a ripe lump is always mature as well.
                    long RipeTime = RemoveTimeToUnix(FallTime, 0, 0, 1, 0, 0);
                    if (TimeNow >= RipeTime)
                    {
                        SugarLumpRipe = true;
                        Log("Sugar lump is ripe");
                    }
                }
            }
            // A mature but unripe lump has a 50% chance of being harvested. Either outcome uses up
            // the lump and starts a new one, so failing still resets progress.
            if (SugarLumpMature == true && SugarLumpRipe == false)
            {
                // Harvesting costs the lump even when the roll fails, because the flag reset and
                // the FallTime reset below run in both cases.
                bool harvested = FiftyFifty();
                if (harvested == true)
                {
                    SugarLumps++;
                    Log("Sucsesfully harvested mature sugar lump");
                    UpdateButtonLabel(105, string.Format("Sugar lumps {0}. Sugar lump harvest successful", SugarLumps), Color.white);
                }
                else
                {
                    Log("Failed harvesting mature sugar lump");
                    UpdateButtonLabel(105, string.Format("Sugar lumps {0}. Failed harvesting sugar lump", SugarLumps), Color.red);
                }
                // Clearing the flag and pushing FallTime a day ahead means the next lump matures
                // 20 hours from now.
                SugarLumpMature = false;
                // A new lump starts growing
                FallTime = AddTimeToUnix(GetUnixTime(), 0, 0, 0, 1, 0);
            }
            else
            if (SugarLumpMature == true && SugarLumpRipe == true)
            {
                // A ripe lump is always harvested. This branch updates the count but leaves the
                // button label as it was.
                Log("Sucsesfully harvested ripe sugar lump");
                SugarLumps++;
                SugarLumpMature = false;
                SugarLumpRipe = false;
                FallTime = AddTimeToUnix(GetUnixTime(), 0, 0, 0, 1, 0);
            }
            else
            {
                // Reached when nothing is mature yet, including when SugarLumpsCanGrow is false.
                UpdateButtonLabel(105, string.Format("Sugar lumps {0}. Failed harvesting sugar lump", SugarLumps), Color.red);
                Log("Failed harvesting sugar lump");
            }
        }

        // Golden Cookie ---------------------------------
        private static void ClickGoldenCookie()
        {
            // A spawned cookie is used up on click and starts a 90-unit multiplier window.
            // CalculateCPS multiplies output by 7 while GoldenCookie7X is set.
            if (goldenCookieSpawned == true)
            {
                goldenCookieSpawned = false;
                // A negative timer value marks the spawn window as used rather than counting down
                // from 14.
                goldenCookieTimer = -1;
                GoldenCookie7X = true;
                GoldenCookie7XTimer = 90;
                UpdateButtonLabel(103, "Clicked Golden Cookie!", new Color(1f, 215 / 255f, 0f));
                MonoSingleton<HudMessageReceiver>.Instance.SendHudMessage("Clicked Golden Cookie!");
            }
            else if(GoldenCookie7X==false || GoldenCookie7XTimer>0)
            {
                UpdateButtonLabel(103, "No golden cookie here currently :(", new Color(210 / 255f, 43 / 255f, 43 / 255f));
                Log("Golden Cookie Click Failed");
            }
           
               
                // Runs after either branch above. Right after a successful click it overwrites the
                // gold label with "effect active, Time Left: 90", because the flag was just set.
                if(GoldenCookie7X==true)
            {
                UpdateButtonLabel(103, string.Format("Golden Cookie effect active, Time Left: {0}", GoldenCookie7XTimer), new Color(210 / 255f, 43 / 255f, 43 / 255f));

            }
        
        }

        // End For Buttons--------------------------------------------
        private static void ClickCookie()
        {
            // Each manual click adds exactly one cookie to both the balance and the lifetime
            // total.
            Cookies++;
            totalCookies++;
            // Casting to double before ToString is what sets the number format on the cookie
            // button. The buy handlers later replace this label with their own "Cookies: " form.
            UpdateButtonLabel(99, ((double)Cookies).ToString()+" \n Cookies", new Color(111 / 255f, 78 / 255f, 55 / 255f));
        }
        private static void BuyClicker()
        {
            // The comparison is long against float. Cookies is converted to float, so very large
            // balances compare at float precision.
            if (Cookies >= ClickerPrice)
            {
                Clickers++;
                // The float price is truncated to long for the charge. After the first purchase
                // the price has already been rounded up to a whole number.
                Cookies -= (long)ClickerPrice;
                // Prices grow by 15% per purchase and are then rounded up. Example: 15 × 1.15 =
                // 17.25, which becomes 18; then 18 × 1.15 = 20.7, which becomes 21.
                ClickerPrice *= 1.15f;
                ClickerPrice = Mathf.CeilToInt(ClickerPrice);
                Log("Buyed Clicker. Clicker: " + Clickers.ToString());
                Log("Money left: " + Cookies.ToString());
                // Adds the base per-tower rate directly to cps, without the golden-cookie ×7. The
                // next CalculateCPS call recomputes cps from scratch.
                cps += Clicker_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                // Index 3 resolves to Buy_Clicker. The label shows the owned count and the
                // already-raised price of the next purchase.
                UpdateButtonLabel(3, string.Format("Buy Clicker, Amount Owned {0} \n", Clickers) + Convert.ToString(ClickerPrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
                
            }
            else
            {
                Log("Not Enough money");
            }
        }
        /// <summary>
        /// Follows the same steps as BuyClicker, using Gradmas, GrandmaPrice, a rate of 3 per tower
        /// and label index 4.
        /// </summary>
        private static void BuyGrandma()
        {
            if (Cookies >= GrandmaPrice)
            {
                Gradmas++;
                Cookies -= (long)GrandmaPrice;
                GrandmaPrice *= 1.15f;
                GrandmaPrice = Mathf.CeilToInt(GrandmaPrice);
                Log("Buyed Gradma. Gradmas: " + Gradmas.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Gradmas_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(4, string.Format("Buy Gradma, Amount Owned {0} \n", Gradmas) + Convert.ToString(GrandmaPrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }
        /// <summary>
        /// Follows the same steps as BuyClicker, using Farms, FarmPrice, a rate of 8 and label
        /// index 5.
        /// </summary>
        private static void BuyFarm()
        {
            if (Cookies >= FarmPrice)
            {
                Farms++;
                Cookies -= (long)FarmPrice;
                FarmPrice *= 1.15f;
                FarmPrice = Mathf.CeilToInt(FarmPrice);
                Log("Buyed Farm. Farm: " + Farms.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Farm_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(5, string.Format("Buy Farm, Amount Owned {0} \n", Farms) + Convert.ToString(FarmPrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }
        /// <summary>
        /// Follows the same steps as BuyClicker, using Mines, MinePrice, a rate of 47 and label
        /// index 6.
        /// </summary>
        private static void BuyMine()
        {
            if (Cookies >= MinePrice)
            {
                Mines++;
                Cookies -= (long)MinePrice;
                MinePrice *= 1.15f;
                MinePrice = Mathf.CeilToInt(MinePrice);
                Log("Buyed Mine . Mine : " + Mines.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Mine_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(6,string.Format("Buy Mine, Amount Owned {0} \n", Mines) + Convert.ToString(MinePrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }
        /// <summary>
        /// Follows the same steps as BuyClicker, using Factorys, FactoryPrice, a rate of 260 and
        /// label index 7.
        /// </summary>
        private static void BuyFactory()
        {
            if(Cookies >= FactoryPrice)
            {
                Factorys++;
                Cookies -= (long)FactoryPrice;
                FactoryPrice *= 1.15f;
                FactoryPrice = Mathf.CeilToInt(FactoryPrice);
                Log("Buyed Factory . Factory : " + Factorys.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Factory_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(7, string.Format("Buy Factory, Amount Owned {0} \n", Factorys) + Convert.ToString(FactoryPrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }

        /// <summary>
        /// Follows the same steps as BuyClicker, using Banks, BankPrice, a rate of 1400 and label
        /// index 8.
        /// </summary>
        private static void BuyBank()
        {
            if (Cookies >= BankPrice)
            {
                Banks++;
                Cookies -= (long)BankPrice;
                BankPrice *= 1.15f;
                BankPrice = Mathf.CeilToInt(BankPrice);
                Log("Buyed Bank . Bank : " + Banks.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Bank_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(8, string.Format("Buy Bank, Amount Owned {0} \n", Banks) +  Convert.ToString(BankPrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }

        /// <summary>
        /// Follows the same steps as BuyClicker, using Temples, TemplePrice, a rate of 7800 and
        /// label index 9.
        /// </summary>
        private static void BuyTemple()
        {
            if (Cookies >= TemplePrice)
            {
                Temples++;
                Cookies -= (long)TemplePrice;
                TemplePrice *= 1.15f;
                TemplePrice =  Mathf.CeilToInt(TemplePrice);
                Log("Buyed Temple . Temple : " + Temples.ToString());
                Log("Money left: " + Cookies.ToString());
                cps += Temple_CPS;
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(9, string.Format("Buy Temple, Amount Owned {0} \n", Temples) +  Convert.ToString(TemplePrice));
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Log("Not Enough money");
            }
        }
        /// <summary>
        /// price, towerCount and cps are value parameters, so the decrement and discounts below
        /// change only these local copies. The cps parameter hides the static field of the same
        /// name.
        /// </summary>
        private static void SellTowerType(float price, int towerCount, float cps, int buttonIndex)
        {
            if (towerCount > 0)
            {
                towerCount--;
                // The refund is 85% and then 60% of the given price, so 51% in total. Example:
                // price 100 becomes 85, and 51 cookies are added.
                price *= 0.85f;
                Cookies += (long)(price *= 0.6f);
                Debug.Log($"Sold {towerCount}. {towerCount}s: {towerCount}");
                Debug.Log($"Money left: {Cookies}");

                CalculateCPS();
                // Shows the cps argument that was passed in, not the static total that
                // CalculateCPS has just written.
                UpdateButtonLabel(100, "CPS\n" + cps.ToString());
                UpdateButtonLabel(buttonIndex, $"Buy {towerCount}, Amount Owned {towerCount}\n{price}");
                UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            }
            else
            {
                Debug.Log($"Not enough {towerCount}");
            }
        }
        private static void SellTower(int amount)
        {
            // Reads the dropdown's current string and resolves it through TowerTypeMapping. The
            // switch only copies the resolved value into SellTowerTypeControl, which is then
            // handed to GameManager.SellTower with the amount.
            string curSelectedTowerType = SelectedTT.Value;
            if (TowerTypeMapping.TryGetValue(curSelectedTowerType, out TowerType towerType))
            {
                switch (towerType)
                {
                    case TowerType.Clicker:
                        SellTowerTypeControl = TowerType.Clicker;
                        break;
                    case TowerType.Grandma:
                        SellTowerTypeControl = TowerType.Grandma;
                        break;
                    case TowerType.Farm:
                        SellTowerTypeControl = TowerType.Farm;
                        break;
                    case TowerType.Mine:
                        SellTowerTypeControl = TowerType.Mine;
                        break;
                    case TowerType.Factory:
                        SellTowerTypeControl = TowerType.Factory;
                        break;
                    case TowerType.Bank:
                        SellTowerTypeControl = TowerType.Bank;
                        break;
                    case TowerType.Temple:
                        SellTowerTypeControl = TowerType.Temple;
                        break;
                    default:
                        Debug.Log("Invalid tower type: " + towerType);
                        break;
                }
                // Call sell function 
                GameManager.SellTower(SellTowerTypeControl, amount);
            }
            // Runs whether or not the lookup succeeded, so the CPS label is refreshed after every
            // sell click.
            CalculateCPS();
        }
        /// <summary>
        /// Returns a reference, so callers can read or write the counter itself. An unrecognised
        /// value falls through to Temples.
        /// </summary>
        public static ref int GetTowerCount(TowerType towerType)
        {
            switch (towerType)
            {
                case TowerType.Clicker: return ref Clickers;
                case TowerType.Grandma: return ref Gradmas;
                case TowerType.Farm: return ref Farms;
                case TowerType.Mine: return ref Mines;
                case TowerType.Factory: return ref Factorys;
                case TowerType.Bank: return ref Banks;
                case TowerType.Temple:
                // The Temple case shares the default arm, so any value outside the enum is treated
                // as Temple.
                default: return ref Temples;
            }
        }
        // The price that the Buy button of a tower type shows and charges
        public static ref float GetTowerPrice(TowerType towerType)
        {
            switch (towerType)
            {
                case TowerType.Clicker: return ref ClickerPrice;
                case TowerType.Grandma: return ref GrandmaPrice;
                case TowerType.Farm: return ref FarmPrice;
                case TowerType.Mine: return ref MinePrice;
                case TowerType.Factory: return ref FactoryPrice;
                case TowerType.Bank: return ref BankPrice;
                case TowerType.Temple:
                default: return ref TemplePrice;
            }
        }
        /// <summary>
        /// Rebuilds cps from counts and per-tower rates instead of adding to the old value.
        /// Example: 2 clickers and 1 grandma give 2×1 + 1×3 = 5, or 35 while the golden-cookie
        /// effect is on.
        /// </summary>
        public static void CalculateCPS()
        {
            float tempCCPS = 0;
            tempCCPS += Clickers * Clicker_CPS;
            tempCCPS += Gradmas * Gradmas_CPS;
            tempCCPS += Farms * Farm_CPS;
            tempCCPS += Mines * Mine_CPS;
            tempCCPS += Factorys * Factory_CPS;
            tempCCPS += Banks * Bank_CPS;
            tempCCPS += Temples * Temple_CPS;
            // The ×7 applies for as long as GoldenCookie7X stays set. This method does not read
            // GoldenCookie7XTimer.
            if(GoldenCookie7X == true)
            {
                cps = tempCCPS *7;
            }
            else
            {
                cps = tempCCPS;
            }
            UpdateButtonLabel(100, "CPS\n " + cps.ToString());
        }
        /// <summary>
        /// Refreshes the cookie label and restores defaults before calling GameManager.UpdateUI.
        /// Any tower type with a count of 0 gets its starting price back.
        /// </summary>
        public static void UpdateOtherValues()
        {
            UpdateButtonLabel(99, "Cookies: " + ((int)Cookies).ToString());
            // Only towers with zero owned are reset. Prices for owned towers keep their current
            // value, which CalculatePrices can rebuild from the counts.
            if(Clickers == 0)
            {
                ClickerPrice = DefaultClickerPrice;
            }
            if(Gradmas == 0)
            {
                GrandmaPrice = DefaultGrandmaPrice;
            }
            if(Farms==0)
            {
                FarmPrice = DefaultFarmPrice;
            }
            if(Mines==0)
            {
                MinePrice = DefaultMinePrice;
            }
            if(Factorys==0)
            {
                FactoryPrice = DefaultFactoryPrice;
            }
            if(Banks ==0)
            {
                BankPrice = DefaultBankPrice;
            }
            if(Temples==0)
            {
                TemplePrice = DefaultTemplePrice;
            }
            // Every per-tower rate is forced back to its default, so any change made to a rate
            // elsewhere lasts only until the next call.
            if(Clicker_CPS != DefaultClicker_CPS)
            {
                Clicker_CPS = DefaultClicker_CPS;
            }
            if(Gradmas_CPS != DefaultGradmas_CPS)
            {
                Gradmas_CPS = DefaultGradmas_CPS;
            }
            if(Farm_CPS != DefaultFarm_CPS)
            {
                Farm_CPS = DefaultFarm_CPS;
            }
            if(Mine_CPS != DefaultMine_CPS)
            {
                Mine_CPS = DefaultMine_CPS;
            }
            if(Factory_CPS != DefaultFactory_CPS)
            {
                Factory_CPS = DefaultFactory_CPS;
            }
            if(Bank_CPS != DefaultBank_CPS)
            {
                Bank_CPS = DefaultBank_CPS;
            }
            if(Temple_CPS != DefaultTemple_CPS)
            {
                Temple_CPS = DefaultTemple_CPS;
            }
            // Called last, after prices and rates have been settled, so the UI update reads the
            // restored values.
            GameManager.UpdateUI();
        }
        /// <summary>
        /// Collects the values of every public float field into a list in reflection order, which
        /// .NET does not guarantee.
        /// </summary>
        public List<float> GetFloatValues()
        {
            List<float> floatValues = new List<float>();


            // Reflection is used to get all fields in the class
            FieldInfo[] fields = this.GetType().GetFields();

            // GetFields() with no flags returns public static fields as well as instance ones.
            // GetValue ignores the instance for static fields, so static prices and rates are
            // included.
            foreach (FieldInfo field in fields)
            {
                // Check if the field is of type float
                if (field.FieldType == typeof(float))
                {
                    // The FieldType check above makes the unboxing cast safe.
                    float value = (float)field.GetValue(this);
                    floatValues.Add(value);
                }
            }

            return floatValues;
        }
        /// <summary>
        /// Recomputes every price from the owned counts, so prices can be rebuilt after a load
        /// without being saved.
        /// </summary>
        public static void CalculatePrices()
        {
            gameManager = new GameManager();

            foreach (TowerType type in GameManager.towers.Keys)
            {
                Tower tower = GameManager.towers[type];
                // Reads the counter's current value through the ref into a local copy.
                float count = GetTowerCount(type);
                float basePrice = tower.DefaultPrice;
                // Example: with a DefaultPrice of 15 and 2 owned, this gives 15 × 1.15 × 1.15 =
                // 19.8375. There is no per-step rounding as in the buy handlers, which would reach
                // 21.
                for (int i = 0; i < count; i++)
                {
                    basePrice *= 1.15f;
                }
                // The chained assignment writes through the ref into the matching static price
                // field, and also into the Tower object's Price.
                tower.Price = GetTowerPrice(type) = basePrice;
            }
        }
        /// <summary>
        /// Resolves relative to the Unity data folder: one level up, then into the plugin's Saves
        /// folder.
        /// </summary>
        private static string SaveFolderPath => Path.Combine(Application.dataPath, "..", "BepInEx/plugins/CookieClicker/Saves");
        private static string SaveFilePath => Path.Combine(SaveFolderPath, "playerData.json");

        // List of fields to be saved
        private static List<string> whiteList = new List<string>
{
    "Cookies", "Clickers", "Gradmas", "Farms", "Mines", "Factorys", "Banks", "Temples",
    "cps", "goldenCookieSpawned", "GoldenCookie7X", "goldenCookieTimer", "nextSpawnTime",
    "GameStarted", "StartTime", "totalCookies", "SugarLumpsCanGrow", "FallTime", "GoldenCookie7XTimer", "SugarLumps"
};

        // List of fields that should not be saved
        private static List<string> blacklist = new List<string>
{
};

        // Method to save player data
        public static void SavePlayerData()
        {
           

          
            // The instance only satisfies GetValue's parameter. Every whitelisted field is static,
            // so the values come from the live game state.
            CookieClicker dataChunk = new CookieClicker();
            // Get all whitelisted fields
            var fieldsToSave = typeof(CookieClicker).GetFields()
                                                    .Where(field => whiteList.Contains(field.Name));

            // Create a dictionary to store the values
            var dataDict = new Dictionary<string, object>();
            // Fields are keyed by their exact names, so renaming a field breaks saving, and the
            // matching load, for that value.
            foreach (var field in fieldsToSave)
            {
                var value = field.GetValue(dataChunk);
                dataDict[field.Name] = value;
                     
            }

            // Serialize the dictionary to JSON
            string jsonData = JsonConvert.SerializeObject(dataDict,Formatting.Indented);

            // Ensure the directory exists
            if (!Directory.Exists(SaveFolderPath))
            {
                // Creates the whole folder chain on first save. WriteAllText then replaces the
                // previous file entirely.
                Directory.CreateDirectory(SaveFolderPath);
            }

            // Save to file

            File.WriteAllText(SaveFilePath, jsonData);
            
        }
        /// <summary>
        /// Set only after the load attempt finishes without a NullReferenceException, including the
        /// case where no save file exists.
        /// </summary>
        public static bool DataLoaded = false;
        
        /// <summary>
        /// Reads the JSON dictionary and writes each entry back onto the static field with the same
        /// name. Keys with no matching public field are skipped.
        /// </summary>
        public static void LoadPlayerData()
        {
          
            try
            {
              

                // A missing file only logs a warning and leaves the current values as they are.
                if (File.Exists(SaveFilePath))
                {
                    string jsonData = File.ReadAllText(SaveFilePath);

                    // Deserialize into a dictionary
                    var dataDict = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonData);

                    CookieClicker dataChunk = new CookieClicker();

                    // Assign values back to the fields
                    foreach (var data in dataDict)
                    {
                        // GetField with only a name finds public fields, including static ones,
                        // which is why the whitelisted statics can be restored.
                        var field = typeof(CookieClicker).GetField(data.Key);

                        // Json.NET hands back integers as long and decimals as double, so
                        // ConvertValue narrows each one to the field's real type.
                        if (field != null)
                        {
                            // Convert JSON object back to correct data type
                            object value = ConvertValue(data.Value, field.FieldType);
                            field.SetValue(dataChunk, value);
                        }
                    }

                    Log("Player data loaded successfully.");
                }
                else
                {
                    UnityEngine.Debug.LogWarning("Save file not found at: " + SaveFilePath);
                }
                // If the file contains the JSON literal null, the dictionary is null and the loop
                // throws NullReferenceException. That is caught below, and DataLoaded stays false.
                DataLoaded=true;
            }

            catch(NullReferenceException)
            {
               

            }
        }

        // Helper function to convert values properly
        private static object ConvertValue(object value, Type targetType)
        {
            // Covers every type in the save whitelist: long, int, float and bool. A value outside
            // a type's range makes Convert throw OverflowException, which the caller does not
            // catch.
            if (targetType == typeof(int)) return Convert.ToInt32(value);
            if (targetType == typeof(long)) return Convert.ToInt64(value);
            if (targetType == typeof(ulong)) return Convert.ToUInt64(value);
            if (targetType == typeof(bool)) return Convert.ToBoolean(value);
            if (targetType == typeof(string)) return Convert.ToString(value);
            if (targetType == typeof(float)) return Convert.ToSingle(value);
            // Any other field type stops the load with an exception, which LoadPlayerData's
            // NullReferenceException handler does not catch.
            throw new Exception("Unsupported type: " + targetType);
        }



        //Help

        //Unixtime
        public static long GetUnixTime()
        {
            // Whole seconds since the Unix epoch in UTC, so the sugar-lump timing does not depend
            // on the game clock.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); // Get Current time in unix time
        }
       /*
        * Unix time to time conversions
          1 minute = 60 seconds
          1 Hour = 3600 seconds
          1 day = 86400 seconds
          1 week = 604800 seconds
       */
        public static long AddTimeToUnix(long UNIX, long seconds = 0, long mins = 0, long hours = 0, long days = 0, long weeks = 0)
        {
            // Input Example:
            // AddTimeToUnix(time, mins: 0, hours: 10); 
            // This will adjust the time inside the UNIX by adding 10 hours (36000 seconds)
            long newUnixTime = UNIX;
            // Example: AddTimeToUnix(t, 0, 0, 0, 1, 0) adds 86400, which is how a harvest
            // schedules the next lump a day later.
            newUnixTime += seconds;
            newUnixTime += (mins * 60);
            newUnixTime += (hours * 3600);
            newUnixTime += (days * 86400);
            newUnixTime += (weeks * 604800);

            return newUnixTime; // Returns the new time after sum
        }

        public static long RemoveTimeToUnix(long UNIX, long seconds = 0, long mins = 0, long hours = 0, long days = 0, long weeks = 0)
        {
            // Input Example: 
            // RemoveTimeToUnix(time, mins: 0, hours: 10);
            // This will adjust the time inside the UNIX by removing 10 hours (36000 seconds)
            long newUnixTime = UNIX;
            // Mirrors AddTimeToUnix. CollectSugarLump uses it to step back 4 hours (14400) and 1
            // hour (3600) from FallTime.
            newUnixTime -= seconds;
            newUnixTime -= (mins * 60);
            newUnixTime -= (hours * 3600);
            newUnixTime -= (days * 86400);
            newUnixTime -= (weeks * 604800);

            return newUnixTime;
        }
        //Other stuff
        public static bool FiftyFifty()
        {
            // UnityEngine.Random.value includes both 0 and 1.
            float randomValue = UnityEngine.Random.value;  // Get a random float between 0.0 and 1.0

            // Values from 0.5 to 1 inclusive return true, so the result is true about half the
            // time.
            if (randomValue >= 0.5f)
            {
                Log("Fifty Fifty returned true");
                return true;
            }
            Log("Fifty Fifty returned false");
            return false;  
        }
        //Misc help
        public static void Log(string Message = "")
        {
            Debug.Log(Message);
        }
        /// <summary>
        /// num picks the button through GetButtonType. Colours left null or set to black give a
        /// white label and leave the border unchanged.
        /// </summary>
        public static void UpdateButtonLabel(int num, string text = "",Color? col=null, Color? backCol = null)
        {
            ConfigButton cfg = GetButtonType(num);
            // An unknown index or an empty text leaves the button untouched, so a call that omits
            // text only logs.
            if (cfg != null && text!="")
            {
                cfg.SetLabel(text);
                // Passing Color.black explicitly has the same effect as passing nothing, because
                // both end in the white branch.
                if ((col ?? Color.black) != Color.black)
                {
                    if (cfg.GetButtonLabel() != null)
                        cfg.GetButtonLabel().color = col ?? Color.black;
                }
                else 
                {
                    if (cfg.GetButtonLabel() != null)
                        cfg.GetButtonLabel().color = Color.white;
                }
                // The border is recoloured only for a non-black colour, and only when a Frame
                // exists among the button's parents.
                if ((backCol ?? Color.black) != Color.black)
                {
                  
                   var GetButton = cfg.GetButton();
                    if (GetButton != null)
                    {
                       Frame frame = GetButton.GetComponentInParent<Frame>();
                        if (frame != null)
                        {
                            frame.SetBorderColor(backCol ?? Color.black);
                        }
                    }
                }
            
            }
            else
            {
                Log("CFG IS NULL OR TEXT IS EMPTY");
            }
        }
        /// <summary>
        /// Maps the fixed indices used across this class to buttons. 101 and 104 break out to the
        /// null return at the end, and any other number hits the default null.
        /// </summary>
        public static ConfigButton GetButtonType(int num)
        {
            switch(num)
            {
                case 105: return SLumps;
                case 103: return GCookie;
                case 104: break;
                case 100: return CPSLister;
                case 102: return newsText;
                case 101: break;
                case 99: return CookiesLister;
                case 3: return Buy_Clicker;
                case 4: return Buy_Grandma;
                case 5: return Farm;
                case 6: return Mine;
                case 7: return Factory;
                case 8: return Bank;
                case 9: return Temple;
                
                default: return null;
            }
            return null;
        }
        /// <summary>
        /// Instance method, because it reads the instance fields baseChancePerSec, minSpawnTime and
        /// maxSpawnTime. It refreshes the golden-cookie label and then tries to spawn.
        /// </summary>
        public void GoldenRoll()
        {
            if(goldenCookieSpawned == true)
            {
                UpdateButtonLabel(103, "Golden Cookie!", new Color(1f, 215 / 255f, 0f));
            }
            // The "none here" text appears only between spawns, while the multiplier is off and
            // GoldenCookie7XTimer is still above 0.
            if(goldenCookieSpawned==false && GoldenCookie7XTimer>0 && GoldenCookie7X==false)
            {
                UpdateButtonLabel(103, "No golden cookie here currently :(", new Color(5 / 255f, 5 / 255f, 5 / 255f));
            }

            
            // Check if enough time has passed before attempting to spawn a new cookie
            if (Time.time >= nextSpawnTime)
            {
                // The spawn branch does not check whether a cookie is already waiting, so reaching
                // the threshold again just re-marks it as spawned.
                float randomValue = UnityEngine.Random.value;
                if (randomValue < baseChancePerSec)
                {
                    Log("Spawning golden cookie!");
                    goldenCookieSpawned = true;
                    // Schedules the next attempt 40 to 620 seconds of Time.time from now. Example:
                    // at Time.time 100 with a roll of 200, the next attempt comes at 300.
                    nextSpawnTime = Time.time + UnityEngine.Random.Range(minSpawnTime, maxSpawnTime);
                    UpdateButtonLabel(103, "Golden Cookie!", new Color(1f, 215 / 255f, 0f));
                    // Set the effect timer, 14 seconds
                    goldenCookieTimer = 14f;
                }
            }

        }

    }
    
}
