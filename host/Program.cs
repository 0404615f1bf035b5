using System;
using UnityEngine;

/// <summary>
/// The start: builds the main scene (Scene), then reads commands from standard input (Commands)
/// until it ends. The saved game lives in PlayerPrefs (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        Scene.Build();
        Engine.Step();
        Commands.Run(Console.In, Console.Out);
    }
}
