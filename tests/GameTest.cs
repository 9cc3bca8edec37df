// Base of every test: a fresh stand-in engine and a save folder of its own.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Restart();
        Directory.CreateDirectory(saveDir);
        Application.persistentDataPath = saveDir;
    }

    /// <summary>Starts the game afresh: no objects, statics at their first values; the save folder stays.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        ResetGameStatics();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }

    /// <summary>Puts every static field of the game back to its first value, as a fresh start of the player would.</summary>
    static void ResetGameStatics()
    {
        foreach (var t in typeof(MainCore).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // Reflection won't run a type initializer twice; a call emitted in IL does.
            var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, typeof(GameTest).Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
    }

    /// <summary>Runs frames for the given game time.</summary>
    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>Holds a key for one frame, then lets it go over the next.</summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    protected static T Make<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();
}
