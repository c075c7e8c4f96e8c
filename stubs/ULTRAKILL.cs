// Stand-in for ULTRAKILL's own classes (the game): the HUD's message receiver and its singleton base.
using System;
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    // The one in the scene; the HUD is always there, so one is made when none is found yet
    public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
}

public class HudMessageReceiver : MonoSingleton<HudMessageReceiver>
{
    // Shows the message on the HUD: here, a line on the console
    public void SendHudMessage(string message)
    {
        Console.WriteLine("[HUD] " + message);
    }
}
