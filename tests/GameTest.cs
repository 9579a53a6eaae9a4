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
        return Output.Split("== ").Last().Split('\n').Select(l => l.Trim()).ToArray();
    }
}
