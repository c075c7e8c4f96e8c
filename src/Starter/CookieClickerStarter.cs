/*
 * Creates its own CookieClicker instance and, on every frame, checks its TowersGameObj and
 * TowersGM members without acting on the result.
 */
using BepInEx;
using BepInEx.Bootstrap;
using Configgy;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace CookieClickerConfiggy.Starter
{
    public class CookieClickerStarter : BaseUnityPlugin
    {
        void Update()
        {
            if (cookieClicker.TowersGameObj == null || cookieClicker.TowersGM)
            {
            }
                
        }

        private CookieClickerNameSpace.CookieClicker cookieClicker = new CookieClickerNameSpace.CookieClicker();




    }
}
