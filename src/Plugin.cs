/*
 * Runs a Cookie Clicker style idle economy inside the game as a BepInEx plugin that requires
 * Configgy. At startup the plugin builds its config, resets golden cookie state, loads saved data,
 * computes CPS and prices and fills the labels. It then spawns a persistent CPSLooperScript, whose
 * real-time coroutine calls UltraCPSToCookies once per second. That tick pays out CPS, runs the
 * golden cookie effect and spawn countdowns, unlocks sugar lumps past a billion total cookies, and
 * saves or rotates the news ticker on a ten-tick cycle. Shared state lives in static members of
 * CookieClicker, which TickerMessages and GameManager read and write directly, and GameManager
 * also keeps a static table of Tower records keyed by tower type.
 */
using BepInEx;
using Configgy;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CookieClickerNameSpace
{
    /// <summary>
    /// The hard dependency makes BepInEx refuse to load this plugin unless the Configgy plugin is
    /// present, which the ConfigBuilder created in Start relies on.
    /// </summary>
    [BepInPlugin("NormeRex.Ultrakill.CookieClicker", "CookieClicker", "1.0.0")]
    [BepInDependency("Hydraxous.ULTRAKILL.Configgy", BepInDependency.DependencyFlags.HardDependency)]
    public class _Towers : BaseUnityPlugin
    {
        /// <summary>
        /// Instance handle used for instance calls such as GoldenRoll; Start assigns it, and
        /// UltraCPSToCookies assigns a new CookieClicker to it on every tick.
        /// </summary>
        public static CookieClicker cookieClicker;
        public static ConfigBuilder configBuilder { get; private set; }

        /// <summary>
        /// Tick counter for the save and news cycle in UltraCPSToCookies: it rises by one per tick,
        /// triggers a save at 5 and goes back to 0 once it reaches 10.
        /// </summary>
        public static int Seconds = 0;

        /// <summary>
        /// Unity calls this once before the plugin's first Update; CalculateCPS and CalculatePrices
        /// have to finish before GameManager.UpdateUI, because UpdateUI displays the cps and price
        /// fields they produce.
        /// </summary>
        private void Start()
        {
            // Make this game object persist between scenes
            UnityEngine.Object.DontDestroyOnLoad(this);

            // Initialize CookieClicker
            cookieClicker = new CookieClicker();

            // Initialize the ConfigBuilder with the correct parameters
            configBuilder = new ConfigBuilder("Normerex.CookieClicker", "CookieClicker");

            // Build the configuration
            configBuilder.BuildAll();

            // Instantiate new routine looper script
            UnityEngine.Object.DontDestroyOnLoad(Instantiate(new GameObject()).AddComponent<CPSLooperScript>());


            // Initialize golden cookie state
            CookieClicker.goldenCookieSpawned = false;
            // A timer of -1 marks no golden cookie on screen; the per-tick reset compares against
            // exactly 0, and the decrement only runs while goldenCookieSpawned is true, so -1 does
            // not trigger the reset.
            CookieClicker.goldenCookieTimer = -1f;
            // This value is replaced at the end of Start by Time.time plus a random delay.
            CookieClicker.nextSpawnTime = 100f;

            // Check for initial golden cookie effect
            if (!CookieClicker.GoldenCookie7X || CookieClicker.GoldenCookie7XTimer > 0)
            {
                // The two checks overlap. With the effect off, only this label is written. With
                // the effect on and 4 seconds left, this label is written and then replaced by the
                // active-effect label below. With the effect on and a timer of 0 or less, only the
                // active label is written.
                CookieClicker.UpdateButtonLabel(103, "No golden cookie here currently :(", new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f));
                CookieClicker.Log("Golden Cookie Click Failed");
            }

            if (CookieClicker.GoldenCookie7X)
            {
                CookieClicker.UpdateButtonLabel(103, String.Format("Golden Cookie effect active, Time Left: {0}", CookieClicker.GoldenCookie7XTimer), new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f));
            }

            // Initialize golden cookie rolls and log initial state
            cookieClicker.GoldenRoll();
            CookieClicker.Log("Cookie Clicker Mod Started");

            // Load player data and calculate initial values
            CookieClicker.LoadPlayerData();
            // These run after LoadPlayerData so they reflect whatever it restored, and UpdateUI at
            // the end reads both cps and the prices, so the four calls need to stay in this order.
            CookieClicker.CalculateCPS();
            CookieClicker.CalculatePrices();
            CookieClicker.UpdateOtherValues();
            GameManager.UpdateUI();

            // Get the first random news message and calculate initial prices
            TickerMessages.GetRandomNewsMessage(CookieClicker.Cookies);
            CookieClicker.CalculatePrices();

            // Calculate the next golden cookie spawn time
            CookieClicker.nextSpawnTime = UnityEngine.Time.time + UnityEngine.Random.Range(cookieClicker.minSpawnTime, cookieClicker.maxSpawnTime);
        }

        public static bool StartedCPSToCookies = false;
        public static bool isCPSLoopRunning = false;

        /// <summary>
        /// Iterator meant for StartCoroutine: each resume runs one tick and then waits one second
        /// of scaled game time, so unlike CPSLooperScript's loop it halts while Time.timeScale is
        /// 0.
        /// </summary>
        public static IEnumerator CPSLoop()
        {
            while (true)
            {
                UltraCPSToCookies();
                yield return new UnityEngine.WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// One economy tick: each call pays out one second's worth of CPS, so a second caller
        /// running it alongside the looper would double the income rate.
        /// </summary>
        public static void UltraCPSToCookies()
        {
            StartedCPSToCookies = true;
            cookieClicker = new CookieClicker();
            // Get the CPS
            double cps = CookieClicker.cps;

            // Update cookies and total cookies by adding the cps
            CookieClicker.Cookies += (long)cps;
            // Both totals receive the same truncated amount: a CPS of 2.7 adds 2 to Cookies and 2
            // to totalCookies, and the 0.7 is not carried to the next tick.
            CookieClicker.totalCookies += (long)cps;

            // Label 99 shows the new balance and label 100 the CPS that was just paid out.
            // CalculateCPS runs only afterwards, so this tick's payout used the value from before
            // the recomputation. UpdateUI then overwrites label 100 with the recomputed figure.
            CookieClicker.UpdateButtonLabel(100, String.Format("CPS\n {0}", cps));
            CookieClicker.UpdateButtonLabel(99, ((double)CookieClicker.Cookies).ToString() + " \n Cookies", new UnityEngine.Color(111 / 255f, 78 / 255f, 55 / 255f));
            CookieClicker.CalculateCPS();
            Seconds++;
            GameManager.UpdateUI();
            // Check if total cookies have reached a certain amount
            if (CookieClicker.totalCookies > 1000000000 && !CookieClicker.SugarLumpsCanGrow)
            {
                CookieClicker.SugarLumpsCanGrow = true;
                // The SugarLumpsCanGrow flag makes this run once. The first tick on which
                // totalCookies passes 1,000,000,000 stores FallTime as a Unix time offset from now
                // by AddTimeToUnix, and later ticks skip the block.
                CookieClicker.FallTime = CookieClicker.AddTimeToUnix(CookieClicker.GetUnixTime(), 0, 0, 0, 1, 0);
                CookieClicker.Log(String.Format("Fall time: {0}", CookieClicker.FallTime));

            }

            // Update game start time if not already set
            if (!CookieClicker.GameStarted)
            {
                // StartTime is stamped on the first tick that finds GameStarted false; when
                // GameStarted is already true, StartTime is left as it is.
                CookieClicker.GameStarted = true;
                CookieClicker.StartTime = CookieClicker.GetUnixTime();
            }


            // Handle golden cookie effect timer and update UI accordingly
            if (CookieClicker.GoldenCookie7XTimer > 0 && CookieClicker.GoldenCookie7X)
            {
                // The effect timer drops by one per tick after its label is drawn. Starting at 3,
                // the label reads 3, 2 and 1 on three ticks. On the fourth tick the timer is 0, so
                // the branch below switches the effect off and sets the timer to -1.
                CookieClicker.GoldenCookie7X = true;
                CookieClicker.UpdateButtonLabel(103, String.Format("Golden Cookie effect active, Time Left: {0}", CookieClicker.GoldenCookie7XTimer), new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f), new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f));
                CookieClicker.GoldenCookie7XTimer--;
            }
            else if (CookieClicker.GoldenCookie7XTimer <= 0 && CookieClicker.GoldenCookie7X)
            {
                CookieClicker.GoldenCookie7X = false;
                CookieClicker.GoldenCookie7XTimer = -1;
                CookieClicker.UpdateButtonLabel(103, "No golden cookie here currently :(", new UnityEngine.Color(5 / 255f, 5 / 255f, 5 / 255f));
            }


            // Handle golden cookie spawn timer and update UI accordingly
            if (CookieClicker.goldenCookieSpawned)
            {
                // While a golden cookie is on offer, its timer counts down one per tick, and this
                // label replaces any effect label drawn above in the same tick. GoldenRoll is only
                // tried when no cookie is showing and no effect is running, so a new roll does not
                // start during either.
                CookieClicker.goldenCookieTimer--;
                CookieClicker.UpdateButtonLabel(103, "Golden Cookie!", new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f), new UnityEngine.Color(210 / 255f, 43 / 255f, 43 / 255f));
            }
            else if (CookieClicker.GoldenCookie7XTimer <= 0 && !CookieClicker.GoldenCookie7X)
            {
                cookieClicker.GoldenRoll();
            }
            // Reset golden cookie spawn state if timer reaches 0
            if (CookieClicker.goldenCookieTimer == 0)
            {
                // The check compares with exactly 0. A cookie shown with a timer of 2 reads 1
                // after one tick and 0 after the next. On that tick the flag and timer are reset
                // and the "Golden Cookie!" text written just above is replaced at once.
                CookieClicker.goldenCookieSpawned = false;
                CookieClicker.goldenCookieTimer = -1f;
                CookieClicker.UpdateButtonLabel(103, "No golden cookie here currently :(", new UnityEngine.Color(5 / 255f, 5 / 255f, 5 / 255f));

            }

            // Save player data every 5 seconds if data is loaded

            if (Seconds == 5 && CookieClicker.DataLoaded)
            {

                // With Seconds counting 1 to 10 per cycle, the fifth tick saves only once
                // DataLoaded is set. The tenth tick resets the counter, draws a new news line,
                // recalculates prices and saves.
                CookieClicker.SavePlayerData();
            }
            else if (Seconds >= 10)
            {
                // Using >= rather than == means a Seconds value above 10 is still brought back to
                // 0 on the next tick.
                Seconds = 0;
                TickerMessages.GetRandomNewsMessage(CookieClicker.Cookies);

                // Recalculate prices and save every 10 seconds
                CookieClicker.CalculatePrices();
                CookieClicker.SavePlayerData();
            }
        }
    }


    /// <summary>
    /// Persistent MonoBehaviour that owns the coroutine driving the per-second tick; the plugin's
    /// Start creates one, and Instance can find or create one on demand.
    /// </summary>
    public class CPSLooperScript : UnityEngine.MonoBehaviour
    {
        private static CPSLooperScript _instance;
        /// <summary>
        /// Kept so the exact running iterator can be passed to StopCoroutine; a fresh
        /// CPSLoopCoroutine() call would produce a different enumerator that Unity would not match.
        /// </summary>
        private System.Collections.IEnumerator _CPSLoopCoroutine;

        // Singleton instance
        public static CPSLooperScript Instance
        {
            get
            {
                // Lookup order: the cached instance first, then any CPSLooperScript already in the
                // scene, and only when none exists a new named game object kept across scene
                // loads. Unity's overloaded == treats a destroyed component as null, so a
                // destroyed instance is looked up again or replaced.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<CPSLooperScript>();
                    if (_instance == null)
                    {
                        GameObject singletonObject = new GameObject("CPSLooperScript");
                        _instance = singletonObject.AddComponent<CPSLooperScript>();
                        DontDestroyOnLoad(singletonObject);
                    }
                }
                return _instance;
            }
        }

        // Called before the first frame update
        private void Start()
        {

            // A stored iterator is stopped before a new one starts, so restarting here does not
            // leave an earlier loop running alongside the new one.
            if (_CPSLoopCoroutine != null)
            {
                StopCoroutine(_CPSLoopCoroutine);
            }
            _CPSLoopCoroutine = CPSLoopCoroutine();
            StartCoroutine(_CPSLoopCoroutine);
        }

        // Called when the script instance is being destroyed
        private void OnDestroy()
        {
            // Ends the loop together with the component, so no tick runs from it after it is
            // destroyed.
            StopCoroutine(_CPSLoopCoroutine);
        }

        // Your custom coroutine for the loop
        private System.Collections.IEnumerator CPSLoopCoroutine()
        {
            // The first tick runs as soon as the coroutine starts, before any wait.
            // WaitForSecondsRealtime ignores Time.timeScale, so ticks keep arriving while the game
            // is paused or slowed.
            while (true)
            {
                _Towers.UltraCPSToCookies();
                yield return new UnityEngine.WaitForSecondsRealtime(1f);
            }
        }
    }



    /// <summary>
    /// Builds the news ticker. GetRandomNewsMessage pools the cookie-milestone lines the balance
    /// has reached, the grandma lines when at least one grandma is owned, and every community line,
    /// then writes one at random to label 102.
    /// </summary>
    public class TickerMessages
    {
        // Strings for grandma messages
        private const string msg1 = "Moist cookies. -grandma";
        private const string msg2 = "We're nice grandmas. -grandma";
        private const string msg3 = "Indentured servitude. -grandma";
        private const string msg4 = "Come give grandma a kiss. -grandma";
        private const string msg5 = "Why don't you visit more often? -grandma";
        private const string msg6 = "Call me... -grandma";

        // Strings for community messages

        private const string CommunityMessages1 = "News: V2 is fucking dead";
        private const string CommunityMessages2 = "THIS IS 107.1 ULTRARADIO";
        private const string CommunityMessages3 = "V1 more like F1 like the grade!";
        private const string CommunityMessages4 = "The cookie spiders are everywhere, they are inside your skin. They are inside your skin. They are inside your skin. they are inside your skin. they are inside your skin";
        private const string CommunityMessages5 = "Breaking news: Sisyphean Insurrectionist Challenges Cerberus guardian of hell In a one-off ball-off In order to decide who balls the hardest!";
        private const string CommunityMessages6 = "Urgent Alert: Ultrakill Strikes Cookie Clicker, Sending Grandma Armies Into Chaos!";
        private const string CommunityMessages7 = "Sisyphus has fallen, billions will suffer!";
        private const string CommunityMessages8 = "Removed Blue Filth";
        private const string CommunityMessages9 = "Size 2 is real";
        private const string CommunityMessages10 = "Sibling Rivalry Heats Up: V1 and V2 engage in a Click Frenzy duel, shattering Heavenly Cookie records and causing minor server lag.";
        private const string CommunityMessages11 = "Sponsored by UItraRadio FM";
        private const string CommunityMessages12 = "Who Needs Sleep?: V2 discovers Coffee, leading to a 666% boost in CPS... and severe jitters.";
        private const string CommunityMessages13 = "Ult rafm is dead";
        private const string CommunityMessages14 = "The Light Is Perfection";
        private const string CommunityMessages15 = "Gabriel donates 1 million Heavenly Chips to the Skill issue Fund, confusing everyone.";
        private const string CommunityMessages16 = "Your cookies have been Certified by real Supreme Angels";
        private const string CommunityMessages17 = "V1 donates to the Skill issue fund? Is the apocalypse coming, or just a sugar rush?";
        private const string CommunityMessages18 = "Shoe Surprise: V1 munches on a Golden Cookie, unleashing a short but stylish rampage.";
        private const string CommunityMessages19 = "Benjamin accidentally obliterates lust's secret cookie stash leading to a shortage on layer 1!";
        private const string CommunityMessages20 = "V2 upgrades, calculates clicks with robotic precision. So cool, even Gabriel grudgingly approves.";
        private const string CommunityMessages21 = "V1 discovers Skill issue fund, Gabriel declares war on all skill issue suffers.";
        private const string CommunityMessages22 = "V1 and V2 trash talk each other, cookie production plummets in passive-aggressive duel.";
        private const string CommunityMessages23 = "Parry this, you filthy casual! V1 deflects a Golden Cookie with a meathook, clicks explode.";
        private const string CommunityMessages24 = "V1 Obliterates V2 in orfer to forge first ever Blood-Machine cookie!";
        private const string CommunityMessages25 = "Your actions strung people down the path of insanity leading to an existential crises and a philosophical debate.";
        private const string CommunityMessages26 = "V1 commits tax evasion! V1 invests heavily in Sugar Lump schemes";
        private const string CommunityMessages27 = "High Demon Elgrim approves of your cookies!";
        private const string CommunityMessages28 = "The crab secret";
        private const string CommunityMessages29 = "where theres a barrel theres a way";
        private const string CommunityMessages30 = "fucking bullshit that didn’t work";
        private const string CommunityMessages31 = "Riggged";

        private const string CommunityMessages32 = "Luckily, High Demon Elgrim can only be summoned by sacrificing 18 children";
        private const string CommunityMessages35 = "You can suggest more messages to go here by either dming @normerex on discord or commenting on the community post";


        // A dictionary of unlockable tower messages, where the key is the tower and the value is a tuple of the message and the requirement. Note that grandmas have a requirement of 1 since grandmas are always unlocked
        Dictionary<string, Tuple<string, int>> towerMessages = new Dictionary<string, Tuple<string, int>>
        {
            // Grandma towers
            { "Grandma", new Tuple<string, int>("Moist cookies. -grandma", 1) },
            { "Grandma", new Tuple<string, int>("We're nice grandmas. -grandma", 1) },
            { "Grandma", new Tuple<string, int>("Indentured servitude. -grandma", 1) },
            { "Grandma", new Tuple<string, int>("Come give grandma a kiss. -grandma", 1) },
            { "Grandma", new Tuple<string, int>("Why don't you visit more often? -grandma", 1) },
            { "Grandma", new Tuple<string, int>("Call me... -grandma", 1) },

            // Grandma wall
            { "Grandmas", new Tuple<string, int>("Absolutely disgusting. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("You make me sick. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("You disgust me. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("We rise. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("It begins. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("It'll all be over soon. -grandma", 50) },
            { "Grandmas", new Tuple<string, int>("You could have stopped it. -grandma", 50) },

            // Farm unlockables
            { "Farm", new Tuple<string, int>("News : cookie farms suspected of employing undeclared elderly workforce!", 1) },
            { "Farm", new Tuple<string, int>("News : cookie farms release harmful chocolate in our rivers, says scientist!", 1) },
            { "Farm", new Tuple<string, int>("News : genetically-modified chocolate controversy strikes cookie farmers!", 1) },
            { "Farm", new Tuple<string, int>("News : free-range farm cookies popular with today's hip youth, says specialist.", 1) },
            { "Farm", new Tuple<string, int>("News : farm cookies deemed unfit for vegans, says nutritionist.", 1) },

            // Mine unlockables
            { "Mine", new Tuple<string, int>("News : [between 2 and 1001, inclusive] miners dead in chocolate mine catastrophe!", 1) },
            { "Mine", new Tuple<string, int>("News : [between 2 and 1001, inclusive] miners trapped in collapsed chocolate mine!", 1) },
            { "Mine", new Tuple<string, int>("News : chocolate mines found to cause earthquakes and sink holes!", 1) },
            { "Mine", new Tuple<string, int>("News : chocolate mine goes awry, floods village in chocolate!", 1) },
            { "Mine", new Tuple<string, int>("News : depths of chocolate mines found to house peculiar, chocolaty beings!", 1) },
            { "Mine", new Tuple<string, int>("News : is our planet getting lighter? Experts examine the results of intensive chocolate mining.", 1) },

            // Factory unlockables
            { "Factory", new Tuple<string, int>("News : cookie factories linked to global warming!", 1) },
            { "Factory", new Tuple<string, int>("News : cookie factories involved in chocolate weather controversy!", 1) },
            { "Factory", new Tuple<string, int>("News : cookie factories on strike, robotic minions employed to replace workforce!", 1) },
            { "Factory", new Tuple<string, int>("News : cookie factories on strike - workers demand to stop being paid in cookies!", 1) },
            { "Factory", new Tuple<string, int>("News : factory-made cookies linked to obesity, says study.", 1) },

            // Bank unlockables
            { "Bank", new Tuple<string, int>("News : cookie loans on the rise as people can no longer afford them with regular money.", 1) },
            { "Bank", new Tuple<string, int>("News : cookies slowly creeping up their way as a competitor to traditional currency!", 1) },
            { "Bank", new Tuple<string, int>("News : most bakeries now fitted with ATMs to allow for easy cookie withdrawals and deposits.", 1) },
            { "Bank", new Tuple<string, int>("News : cookie economy now strong enough to allow for massive vaults doubling as swimming pools!", 1) },
            { "Bank", new Tuple<string, int>("News : Tomorrow's wealthiest people will be calculated by their worth in cookies, predict specialists.", 1) },

            // Temple unlockables
            { "Temple", new Tuple<string, int>("News : explorers bring back ancient artifact from abandoned temple; archeologists marvel at the centuries-old Magic Pizza!", 1) },
            { "Temple", new Tuple<string, int>("News : recently-discovered chocolate temples now sparking new cookie-related cult; thousands pray to Baker in the sky!", 1) },
            { "Temple", new Tuple<string, int>("News : just how extensive is the cookie pantheon? Theologians speculate about possible God of Scorpions.", 1) },
            { "Temple", new Tuple<string, int>("News : theists of the world discover new cookie religion - \"Oh boy, guess we were wrong all along!\"", 1) },
            { "Temple", new Tuple<string, int>("News : cookie heaven allegedly \"sports elevator instead of stairway\"; cookie hell \"paved with flagstone, as good intentions make for poor building material\".", 1) }
        };



        // A dictionary of cookie messages, where the key is the message and the value is the cookies required. If cookies received are less than the cookies required, the message will be removed from the list of possible messages.
        private static Dictionary<string, long> cookieMessages = new Dictionary<string, long>
        {
            { "You feel like making cookies. But nobody wants to eat your cookies.", 5L },
            { "Your first batch goes in the trash. The neighborhood raccoon barely touches it.", 50L },
            { "Your family accepts to try some of your cookies.", 100L },
            { "Your cookies are popular in the neighborhood.", 500L },
            { "People are starting to talk about your cookies.", 1000L },
            { "Your cookies are talked about for miles around.", 5000L },
            { "Your cookies are renowned in the whole town!", 10000L },
            { "Your cookies bring all the boys to the yard.", 50000L },
            { "Your cookies now have their own website!", 100000L },
            { "Your cookies are worth a lot of money.", 500000L },
            { "Your cookies sell very well in distant countries.", 1000000L },
            { "People come from very far away to get a taste of your cookies.", 5000000L },
            { "Kings and queens from all over the world are enjoying your cookies.", 10000000L },
            { "There are now museums dedicated to your cookies.", 50000000L },
            { "A national day has been created in honor of your cookies.", 100000000L },
            { "Your cookies have been named a part of the world wonders.", 500000000L },
            { "History books now include a whole chapter about your cookies.", 1000000000L },
            { "Your cookies have been placed under government surveillance.", 5000000000L },
            { "The whole planet is enjoying your cookies!", 10000000000L },
            { "Strange creatures from neighboring planets wish to try your cookies.", 50000000000L },
            { "Elder gods from the whole cosmos have awoken to taste your cookies.", 100000000000L },
            { "Beings from other dimensions lapse into existence just to get a taste of your cookies.", 500000000000L },
            { "Your cookies have achieved sentience.", 1000000000000L },
            { "The universe has now turned into cookie dough, to the molecular level.", 5000000000000L },
            { "Your cookies are rewriting the fundamental laws of the universe.", 10000000000000L },
            { "It's time to stop playing.", 50000000000000L },
            { "A local news station runs a 10-minute segment about your cookies. Success! (You win a cookie)", 100000000000000L }
        };

        // Add the grandma and community messages to arrays for easier selection
        static string[] GrandmaMessages = new[]
        {
            "Moist cookies. -grandma",
            "We're nice grandmas. -grandma",
            "Indentured servitude. -grandma",
            "Come give grandma a kiss. -grandma",
            "Why don't you visit more often? -grandma",
            "Call me... -grandma"
        };

        /// <summary>
        /// Holds 33 lines, CommunityMessages1 to 32 plus CommunityMessages35; every entry joins the
        /// pool on each call regardless of progress.
        /// </summary>
        static string[] CommunityMessages = new[]
        {
            CommunityMessages1,
            CommunityMessages2,
            CommunityMessages3,
            CommunityMessages4,
            CommunityMessages5,
            CommunityMessages6,
            CommunityMessages7,
            CommunityMessages8,
            CommunityMessages9,
            CommunityMessages10,
            CommunityMessages11,
            CommunityMessages12,
            CommunityMessages13,
            CommunityMessages14,
            CommunityMessages15,
            CommunityMessages16,
            CommunityMessages17,
            CommunityMessages18,
            CommunityMessages19,
            CommunityMessages20,
            CommunityMessages21,
            CommunityMessages22,
            CommunityMessages23,
            CommunityMessages24,
            CommunityMessages25,
            CommunityMessages26,
            CommunityMessages27,
            CommunityMessages28,
            CommunityMessages29,
            CommunityMessages30,
            CommunityMessages31,
            CommunityMessages32,
            CommunityMessages35
        };

        // Method to get a random news message
        public static void GetRandomNewsMessage(long cookies)
        {
            // The pool is rebuilt on every call from the balance passed in, so spending cookies
            // can remove milestone lines again. With 750 cookies the thresholds 5, 50, 100 and 500
            // qualify, and with 2 grandmas the pool holds 4 + 6 + 33 = 43 lines.
            List<string> availableMessages = new List<string>();

            // Check the cookie messages, add messages that meet the cookie requirement
            foreach (var message in cookieMessages)
            {
                if (cookies >= message.Value)
                {
                    availableMessages.Add(message.Key);
                }
            }

            // Add all grandma messages
            if (CookieClicker.Gradmas > 0)
            {
                foreach (var message in GrandmaMessages)
                {
                    availableMessages.Add(message);
                }
            }

            // Add all community messages
            foreach (var message in CommunityMessages)
            {
                availableMessages.Add(message);
            }

            // Select a random message from the available messages
            if (availableMessages.Count > 0)
            {
                // The int overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Count - 1 and every pooled line has equal odds, 1 in 43 in the example
                // above.
                int randomIndex = UnityEngine.Random.Range(0, availableMessages.Count);
                string randomMessage = availableMessages[randomIndex];
                CookieClicker.UpdateButtonLabel(102, randomMessage);
            }
            else
            {
                CookieClicker.UpdateButtonLabel(102, "No news available at the moment.");
            }
        }

    }

    /// <summary>
    /// Plain data record for one building type: current price and count, CPS per unit, and the
    /// starting price kept separately in DefaultPrice.
    /// </summary>
    public class Tower
    {
        public float Price { get; set; }
        public int Count { get; set; }

        public float CPS { get; set; }

        public float DefaultPrice { get; set; }

        public Tower(float price, int count, float cps, float DefPrice)
        {
            Price = price;
            Count = count;
            CPS = cps;
            DefaultPrice = DefPrice;
        }
    }


    /// <summary>
    /// Holds a static tower table shared by all instances, plus static helpers for selling towers
    /// and redrawing the shop labels from CookieClicker's fields.
    /// </summary>
    public class GameManager
    {
        public float Cookies { get; private set; }
        public float CPS { get; private set; }

        /// <summary>
        /// Static, so entries added by the first constructed GameManager persist for later
        /// instances and for the static SellTower.
        /// </summary>
        public static Dictionary<CookieClicker.TowerType, Tower> towers = new Dictionary<CookieClicker.TowerType, Tower>();


        private static GameManager gm;


        /// <summary>
        /// Seeds the table with the seven tower types. Each gets its default price as both Price
        /// and DefaultPrice and the CookieClicker count at construction time. Because of the
        /// ContainsKey guard, constructing again later does not refresh those counts or prices.
        /// </summary>
        public GameManager()
        {
            // Add towers only if they don't exist
            AddTowerIfNotExists(CookieClicker.TowerType.Clicker, CookieClicker.DefaultClickerPrice, CookieClicker.Clickers, CookieClicker.DefaultClicker_CPS, CookieClicker.DefaultClickerPrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Grandma, CookieClicker.DefaultGrandmaPrice, CookieClicker.Gradmas, CookieClicker.DefaultGradmas_CPS, CookieClicker.DefaultGrandmaPrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Farm, CookieClicker.DefaultFarmPrice, CookieClicker.Farms, CookieClicker.DefaultFarm_CPS, CookieClicker.DefaultFarmPrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Mine, CookieClicker.DefaultMinePrice, CookieClicker.Mines, CookieClicker.DefaultMine_CPS, CookieClicker.DefaultMinePrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Factory, CookieClicker.DefaultFactoryPrice, CookieClicker.Factorys, CookieClicker.DefaultFactory_CPS, CookieClicker.DefaultFactoryPrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Bank, CookieClicker.DefaultBankPrice, CookieClicker.Banks, CookieClicker.DefaultBank_CPS, CookieClicker.DefaultBankPrice);
            AddTowerIfNotExists(CookieClicker.TowerType.Temple, CookieClicker.DefaultTemplePrice, CookieClicker.Temples, CookieClicker.DefaultTemple_CPS, CookieClicker.DefaultTemplePrice);
        }


        private void AddTowerIfNotExists(CookieClicker.TowerType type, float price, int count, float cps, float defPrice)
        {
            if (!towers.ContainsKey(type))
            {
                towers.Add(type, new Tower(price, count, cps, defPrice));
            }
        }


        /// <summary>
        /// Selling only proceeds for types already in the table, so it logs an invalid type until a
        /// GameManager has been constructed. The ref locals alias the storage returned by
        /// GetTowerCount and GetTowerPrice, so the decrement and price change write straight into
        /// CookieClicker's state.
        /// </summary>
        public static void SellTower(CookieClicker.TowerType type, int amount)
        {
            if (towers.ContainsKey(type))
            {
                // The game's own count and price of that tower
                ref int count = ref CookieClicker.GetTowerCount(type);
                ref float price = ref CookieClicker.GetTowerPrice(type);

                // Each unit sold drops the count by one and multiplies the price by 0.85; selling
                // 2 at a price of 100 leaves it at 85 and then 72.25. Asking for more than is
                // owned sells what exists, then logs and breaks on the first empty pass, so
                // selling 5 with 3 owned sells 3.
                for (int i = 0; i < amount; i++)
                {
                    if (count > 0)
                    {
                        count--;
                        CookieClicker.Cookies += (long)(0);
                        price *= 0.85f;

                        CookieClicker.Log($"Sold 1 {type}. {type}s: {count}");
                        CookieClicker.Log($"Money left: {CookieClicker.Cookies}");

                        // CPS and labels are recomputed after every unit rather than once at the
                        // end, so they already match when the loop breaks early.
                        CookieClicker.CalculateCPS();
                        GameManager.UpdateUI();
                    }
                    else
                    {
                        CookieClicker.Log($"Not enough {type}s");
                        break;
                    }
                }
            }
            else
            {
                CookieClicker.Log($"Invalid tower type: {type}");
            }
        }

        /// <summary>
        /// Redraws label 100 and shop labels 3 to 9, one per tower type from Clicker to Temple. It
        /// reads counts and prices from CookieClicker's static fields rather than the towers table,
        /// so it must run after CalculateCPS and CalculatePrices for the text to match.
        /// </summary>
        public static void UpdateUI()
        {
            CookieClicker.UpdateButtonLabel(100, "CPS \n " + CookieClicker.cps.ToString());
            CookieClicker.UpdateButtonLabel(3, String.Format("Buy Clicker, Amount Owned {0} \n {1}", CookieClicker.Clickers, CookieClicker.ClickerPrice.ToString()));
            CookieClicker.UpdateButtonLabel(4, String.Format("Buy Grandma, Amount Owned {0} \n {1}", CookieClicker.Gradmas, CookieClicker.GrandmaPrice.ToString()));
            CookieClicker.UpdateButtonLabel(5, String.Format("Buy Farm, Amount Owned {0} \n {1}", CookieClicker.Farms, CookieClicker.FarmPrice.ToString()));
            CookieClicker.UpdateButtonLabel(6, String.Format("Buy Mine, Amount Owned {0} \n {1}", CookieClicker.Mines, CookieClicker.MinePrice.ToString()));
            CookieClicker.UpdateButtonLabel(7, String.Format("Buy Factory, Amount Owned {0} \n {1}", CookieClicker.Factorys, CookieClicker.FactoryPrice.ToString()));
            CookieClicker.UpdateButtonLabel(8, String.Format("Buy Bank, Amount Owned {0} \n {1}", CookieClicker.Banks, CookieClicker.BankPrice.ToString()));
            CookieClicker.UpdateButtonLabel(9, String.Format("Buy Templ, Amount Owned {0} \n {1}", CookieClicker.Temples, CookieClicker.TemplePrice.ToString()));
        }
    }
}
