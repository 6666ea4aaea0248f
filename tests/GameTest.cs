// Test base: each test gets a fresh engine, fresh game statics and its own persistent data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath;
    protected GameMain Main;

    protected GameTest()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
        ResetStatics();
    }

    public void Dispose()
    {
        ResetStatics();
        Directory.Delete(DataPath, true);
    }

    // Builds the scene as the example does and runs the first frames.
    protected GameMain Boot()
    {
        Main = Host.Start();
        Wait(2f);
        return Main;
    }

    // Quits (which saves), or is killed without a quit, and starts the game again on the same saved data.
    protected GameMain Restart(bool quit = true)
    {
        if (quit)
        {
            EngineLoop.Quit();
        }
        ResetStatics();
        return Boot();
    }

    // The main screen after the first start, with the help closed (which lets the microphone start).
    protected void Home()
    {
        Boot();
        Wait(1.5f);
        Tap("UGUI_Help(Clone)/board/back");
        Wait(3f);
    }

    protected static string TextAt(string path)
    {
        return Host.FindActive(path).GetComponent<Text>().text;
    }

    protected static Global Game
    {
        get { return Single<Global>.m_Instance; }
    }

    protected static void Wait(float seconds)
    {
        EngineLoop.Run(seconds);
    }

    // A pointer click on the active object whose path ends so, then one frame, as the example's `tap`.
    protected static void Tap(string path)
    {
        Assert.True(Host.FindActive(path) != null, "nothing active at " + path);
        Host.Execute("tap " + path, TextWriter.Null);
    }

    // A key held for a few frames, then let go.
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Wait(0.1f);
        Input.SetKey(key, false);
    }

    protected static bool IsOpen(string panel)
    {
        return Host.FindActive("Canvas/UI/" + panel + "(Clone)") != null;
    }

    protected static string Screen()
    {
        StringWriter writer = new StringWriter();
        Host.PrintScreen(writer);
        return writer.ToString();
    }

    // Feeds the microphone a steady tone of the given RMS level (0 = silence), as a WAV file.
    protected void Mic(float rms)
    {
        if (rms <= 0f)
        {
            Microphone.Feed(null);
            return;
        }
        string path = Path.Combine(DataPath, "mic" + rms + ".wav");
        short[] samples = Enumerable.Range(0, 4410).Select(i => (short)(Math.Sqrt(2) * rms * 32767 * Math.Sin(i * 2 * Math.PI / 100))).ToArray();
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(samples.Length * 2);
            foreach (short s in samples)
            {
                w.Write(s);
            }
        }
        Microphone.Feed(path);
    }

    static Dictionary<FieldInfo, object> s_FirstValues;

    // Every static of the game's assembly back to its first value (Single<T> instances included), and a new engine.
    static void ResetStatics()
    {
        if (s_FirstValues == null)
        {
            s_FirstValues = new Dictionary<FieldInfo, object>();
            Assembly game = typeof(GameMain).Assembly;
            foreach (Type type in game.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains("<")))
            {
                Snapshot(type);
                for (Type b = type.BaseType; b != null; b = b.BaseType)
                {
                    if (b.IsGenericType && b.Assembly == game)
                    {
                        Snapshot(b);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> first in s_FirstValues)
        {
            object value = first.Value;
            if (value is ICollection)
            {
                // Collections start again as copies of their first content (empty ones in this game).
                value = Activator.CreateInstance(value.GetType(), value);
            }
            first.Key.SetValue(null, value);
        }
        AndroidJavaClass.Override = null;
        EngineLoop.Reset();
    }

    static void Snapshot(Type type)
    {
        RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!f.IsLiteral && !f.IsInitOnly)
            {
                s_FirstValues[f] = f.GetValue(null);
            }
        }
    }
}
