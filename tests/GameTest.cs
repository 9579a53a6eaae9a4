using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example host, as a player would, from an empty store of saved preferences.
public abstract class GameTest : IDisposable
{
    protected const string Shoot = "click MyGameManager.Shoot";
    // Challenge: leaves the info or complete panel; play starts 0.1 s later.
    protected const string Begin = "click LevelManager.btnHideChallengeInfo\nwait 0.2";
    // Five greens in a row score 990 (90, 90, 270, 90, 450): enough for levels 1 to 6.
    protected static readonly string FiveGreens = Repeat(5, Shot("TargetGreen"));
    // Challenge levels 1 to 4, each ending with its timer, to the checkpoint at level 5.
    protected static readonly string ToCheckpoint = Begin + "\n" + FiveGreens + "\nwait 21\n" + Repeat(3, Begin + "\nwait 21");
    readonly string prefs = Path.GetTempFileName();
    protected string Output;

    protected GameTest()
    {
        PlayerPrefs.FilePath = prefs;
        AdsManager.AdReady = true;
        UnityPurchasing.TestPays = false;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected static string Mode(string mode)
    {
        return "click MenuManager.btnPlay " + mode;
    }

    // A shot that touches these objects, one after the other.
    protected static string Shot(params string[] hits)
    {
        return Shoot + string.Concat(hits.Select(h => "\nhit " + h));
    }

    protected static string Repeat(int times, string commands)
    {
        return string.Join("\n", Enumerable.Repeat(commands, times));
    }

    // Runs the commands from the main menu; gives the lines of the last screen shown, trimmed.
    protected string[] Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Host.Run(new StringReader(string.Join("\n", commands)));
        }
        finally
        {
            Console.SetOut(console);
        }
        Output = output.ToString();
        return Screens().LastOrDefault();
    }

    // Each screen that the last play showed.
    protected string[][] Screens()
    {
        return Output.Split("== ").Skip(1).Select(s => s.Split('\n').Select(l => l.Trim()).ToArray()).ToArray();
    }
}
