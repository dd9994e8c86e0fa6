// Host example: plays the BepInEx loader and the game for the plugin in src/. It creates the
// plugin and calls Awake, opens the start screen, prints what the game received, then runs
// start-screen frames and answers the plugin's popup from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BepInEx;
using Eternal_Legends;
using ItemManager;
using PieceManager;
using TMPro;
using UnityEngine.UI;

string game = args.Length > 0 ? args[0] : Directory.GetCurrentDirectory();
Paths.ConfigPath = Path.Combine(game, "BepInEx", "config");
Paths.PluginPath = Path.Combine(game, "BepInEx", "plugins");

// The loader's part: create the plugin and call its Awake.
Eternal_LegendsPlugin plugin = new();
plugin.Awake();

// The game's part: the popup and the start screen.
new UnifiedPopup();
FejdStartup startup = new();
Call(startup, "Awake");

foreach (BuildPiece piece in BuildPiece.Pieces)
    Console.WriteLine($"Build piece {piece.Prefab.name}: category {piece.Category.Name}, " +
                      $"station {piece.Crafting.Table?.ToString() ?? "none"}" +
                      Listed("costs", piece.Costs.Select(cost => $"{cost.Item} x{cost.Amount}{(cost.Recover ? " (recovered)" : "")}")));

foreach (Item item in Item.Items)
    Console.WriteLine($"Item {item.Prefab.name}: amount {item.CraftAmount}" +
                      Listed("crafted at", item.Crafting.Stations.Select(station => $"{station.Station} level {station.Level}")) +
                      Listed("costs", item.RequiredItems.Requirements.Select(cost => $"{cost.Item} x{cost.Amount}")) +
                      Listed("upgrade costs", item.RequiredUpgradeItems.Requirements.Select(cost => $"{cost.Item} x{cost.Amount}")) +
                      Listed("drops from", item.DropsFrom.Drops.Select(drop => $"{drop.Creature} ({drop.Chance:0.##} chance, {drop.Min} to {drop.Max})")));

Console.WriteLine($"Prefabs: {string.Join(", ", PrefabManager.Prefabs.Select(prefab => prefab.name))}");

// Start-screen frames: the popup is answered from standard input.
while (true)
{
    Call(startup, "Update");
    if (!UnifiedPopup.IsVisible())
    {
        Console.WriteLine("No popup is shown. Press Enter to quit.");
        Console.ReadLine();
        break;
    }

    Console.WriteLine($"Popup: {Shown("headerText")}");
    Console.WriteLine(Shown("bodyText"));
    Console.WriteLine($"Buttons: {Shown("buttonLeftText")} / {Shown("buttonRightText")}");
    Console.WriteLine("Answer y for the left button or n for the right one:");
    string answer = Console.ReadLine();
    if (answer == null)
        break;
    if (answer.Trim() == "y")
        PopupField<Button>("buttonLeft").onClick.Invoke();
    else if (answer.Trim() == "n")
        PopupField<Button>("buttonRight").onClick.Invoke();
}

// Quitting the game destroys the plugin.
Call(plugin, "OnDestroy");

// One labelled list, left out when it is empty.
static string Listed(string label, IEnumerable<string> parts) =>
    parts.Any() ? $"; {label} {string.Join(", ", parts)}" : "";

// Unity calls these methods by name.
static void Call(object target, string method) =>
    target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!.Invoke(target, null);

static T PopupField<T>(string name)
{
    FieldInfo instance = typeof(UnifiedPopup).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)!;
    return (T)typeof(UnifiedPopup).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(instance.GetValue(null));
}

// The text as shown: rich text tags are drawn, not printed.
static string Shown(string name)
{
    TMP_Text text = PopupField<TMP_Text>(name);
    return text.richText ? Regex.Replace(text.text, "<[^>]+>", "") : text.text;
}
