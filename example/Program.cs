// The host's part, as BepInEx and Unity play it in the game: loads the plug-in, runs frames and the
// clock, and works the CookieClicker menu from commands typed one a line.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using Configgy;
using CookieClickerNameSpace;
using UnityEngine;

// Loads the plug-in by reading the BepInPlugin attribute on _Towers, adding _Towers to a new
// GameObject and running one frame. It then reads commands from standard input until input ends or
// a line reads "quit". Each command works on the elements of _Towers.configBuilder: it lists them,
// presses a button by name, picks a dropdown option or moves the clock forward.
BepInPlugin plugin = typeof(_Towers).GetCustomAttribute<BepInPlugin>();
Console.WriteLine($"Loading [{plugin.Name} {plugin.Version}]");
new GameObject(plugin.Name).AddComponent<_Towers>();
Engine.RunFrame();

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    // A limit of 2 splits only at the first space, so "press Big  Button" gives the command
    // "press" and the argument "Big Button". An empty line gives [""], which the "" case skips.
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1].Trim() : "";
    switch (words[0])
    {
        case "menu":
            Console.WriteLine("Menu " + _Towers.configBuilder.DisplayName + ":");
            foreach (ConfigElement element in _Towers.configBuilder.Elements)
            {
                // Only ConfigDropdown<string> lists its options here; a dropdown of any other type
                // prints none.
                string options = element is ConfigDropdown<string> dropdown ? "  (options: " + string.Join(", ", dropdown.Options) + ")" : "";
                Console.WriteLine($"  {element.Path}/{element.Name}: {Collapse(element.Label)}{options}");
            }
            break;
        case "press":
            if (_Towers.configBuilder.Elements.FirstOrDefault(element => element.Name == argument) is ConfigButton button)
            {
                button.Press();
                Console.WriteLine(button.Name + ": " + Collapse(button.Label));
            }
            else
            {
                Console.WriteLine("No button named '" + argument + "' (see menu)");
            }
            break;
        case "pick":
            // Pick is the predicate, so dropdowns are tried in order and the first one whose Pick
            // returns true wins. Dropdowns after it are never tried.
            ConfigDropdown<string> picked = _Towers.configBuilder.Elements.OfType<ConfigDropdown<string>>().FirstOrDefault(dropdown => dropdown.Pick(argument));
            if (picked != null)
            {
                Console.WriteLine(picked.Name + ": " + picked.Label);
            }
            else
            {
                Console.WriteLine("No option named '" + argument + "' (see menu)");
            }
            break;
        case "wait":
            // Text that doesn't parse and negative numbers are rejected, so the clock only moves
            // forward.
            if (float.TryParse(argument, out float seconds) && seconds >= 0)
            {
                Engine.Run(seconds);
            }
            else
            {
                Console.WriteLine("wait takes a number of seconds");
            }
            break;
        case "":
            break;
        default:
            Console.WriteLine("Unknown command '" + words[0] + "': menu, press NAME, pick OPTION, wait N, quit");
            break;
    }
}

// A label on one line, its whitespace collapsed
static string Collapse(string label) => string.Join(" ", label.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
