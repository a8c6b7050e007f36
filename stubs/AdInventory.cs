// Stand-in for the ad servers of both networks, not a server: an inventory of ads that the host loads
// from a text file of `[unit or placement id]` blocks followed by `key=value` lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class AdInventory
{
    public static readonly Dictionary<string, Dictionary<string, string>> Units = new();
    // What the host can read: the ids requested, the full-screen ads shown, and each view that is
    // registered for clicks with the asset it stands for.
    public static readonly List<string> Requests = new();
    public static readonly List<string> Shown = new();
    public static readonly Dictionary<UnityEngine.Object, string> Clickable = new();

    public static void Load(string path)
    {
        Units.Clear();
        Requests.Clear();
        Shown.Clear();
        Clickable.Clear();
        GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        Dictionary<string, string> unit = null;
        foreach (var line in File.ReadAllLines(path))
        {
            var text = line.Trim();
            var pair = text.Split('=', 2);
            if (text.StartsWith("[")) Units[text.Trim('[', ']')] = unit = new();
            else if (pair.Length == 2) unit[pair[0].Trim()] = pair[1].Trim();
        }
    }

    // Answers on a later frame, after the unit's `delay` in seconds: its ad, or "No fill" for a unit
    // the inventory lacks. Offline, the request never reaches the server.
    internal static void Request(string id, Action<Dictionary<string, string>> loaded, Action<string> failed)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Engine.Later(() => failed("Network Error"));
            return;
        }
        Requests.Add(id);
        if (Units.TryGetValue(id, out var ad)) Engine.Later(() => loaded(ad), float.Parse(ad.GetValueOrDefault("delay", "0"), CultureInfo.InvariantCulture));
        else Engine.Later(() => failed("No fill"));
    }

    internal static void Show(string id)
    {
        Console.WriteLine("Full-screen ad shown: " + id);
        Shown.Add(id);
    }

    internal static Texture2D Texture(string name) => name == null ? null : new Texture2D { name = name };
}
