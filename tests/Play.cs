/*
 * Drives the game for all tests. Menu points UNITY_PERSISTENT_DATA_PATH at a save folder, then
 * calls Engine.Reset and Program.Start. NewGame adds a wait, a Start click and a wait. Do passes
 * each line to Program.Do and joins the results.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void NewGame(string save = null)
    {
        Menu(save);
        Do("wait 0.1", "click Menu/Start", "wait 0.1");
    }

    public static void Menu(string save = null)
    {
        // With no path given, each call gets a fresh temp folder, so saves are shared only when a
        // test passes one.
        save ??= Path.Combine(Path.GetTempPath(), "survival-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", save);
        Engine.Reset();
        Program.Start();
    }

    public static string Do(params string[] lines)
    {
        return string.Concat(lines.Select(Program.Do));
    }

    public static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }
}
