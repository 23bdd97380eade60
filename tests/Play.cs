// Test helpers: boots the game through the host and reads what it printed.
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play(int seed = 1)
    {
        Console.SetOut(output);
        GameHost.Boot(seed);
    }

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static int Diamonds => ObscuredPrefs.GetInt("GameTotalDiamonds");
    protected static int Coins => ObscuredPrefs.GetInt("GameTotalCoins");

    protected static bool Active(string name) => GameObject.Find(name) != null;

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose() => Console.SetOut(console);
}
