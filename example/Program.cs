using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. Loads the ad inventory, builds the scene, runs frames, presses
/// what a player would and prints what the screen shows after each step.
/// </summary>
class Program
{
    static AdsScene scene;
    static int frame;
    static bool rewarded;

    static void Main(string[] args)
    {
        AdInventory.Load(args[0]);
        if (args.Contains("--offline"))
        {
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        scene = AdsScene.Build();
        Step("start", () => { });
        Step("ShowRewardAdd", scene.rewarded.ShowRewardAdd);
        Step("ShowFullAd", scene.interstitial.ShowFullAd);
        Step("Show", scene.interstitial.Show);
        Step("ShowInterstitial", scene.facebook.ShowInterstitial);
        Step("NativeAdScene.LoadAd", scene.facebookNative.LoadAd);
        Step("LoadScene(1), ShowFullAd", () => { SceneManager.LoadScene(1); scene.interstitial.ShowFullAd(); });
        Console.WriteLine("ads requested: " + AdInventory.Requests.Count);
    }

    static void Step(string name, Action press)
    {
        Console.WriteLine("== " + name);
        press();
        var overlay = scene.facebook.transform.GetChild(0).gameObject;
        if (overlay.activeSelf)
        {
            Print(overlay, "");
        }
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame(0.1f);
            frame++;
            if (scene.rewarded.reward != rewarded)
            {
                rewarded = scene.rewarded.reward;
                Console.WriteLine("frame " + frame + ": AdmobManager.reward is " + rewarded);
            }
        }
        foreach (var panel in new[] { scene.admobNative.panel, scene.nativePieces.nativeObject, overlay, scene.facebookNative.panel })
        {
            Print(panel, "");
        }
        Console.WriteLine("full-screen ads shown: " + string.Join(", ", AdInventory.Shown));
    }

    // An object that is still in the scene, on or off, with its text or texture, then its children if on.
    static void Print(GameObject go, string indent)
    {
        if (!go) return;
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<RawImage>();
        Console.WriteLine(indent + go.name + (go.activeSelf ? ": on" : ": off")
            + (text ? " \"" + text.text + "\"" : "") + (image ? " [" + image.texture?.name + "]" : ""));
        for (int i = 0; go.activeSelf && i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
