using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: the game as the start joins it (Program.Boot, the typed input), against the server stand-in on
// loopback. The scripts keep their state in statics: each game starts from their initial values.
public sealed class Game : IDisposable
{
    /// <summary>
    /// Stopped by Dispose.
    /// </summary>
    public readonly GameServer server;
    readonly TypedInput input = new TypedInput();
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "DragonRaiserTests.prefs");

    public Game(string serverVersion = "1.0", bool keepPrefs = false)
    {
        // Statics persist across tests in one process, which is also why parallel runs are off.
        ResetStatics();
        PlayerPrefs.path = prefs;
        // Deleting the prefs file keeps a login saved by an earlier test from carrying over.
        if (!keepPrefs) File.Delete(prefs);
        // Port 0 makes the OS pick a free port; the probe is released so the server can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer(port, serverVersion);
        server.Start();
        Program.Boot(server.Url, server.mail.port);
    }

    /// <summary>Starts the game again (a new run of the player) against the same server.</summary>
    public void Restart()
    {
        ResetStatics();
        Program.Boot(server.Url, server.mail.port);
    }

    /// <summary>One typed line, then one frame, as the start does; what the line showed.</summary>
    public string Do(string line)
    {
        // The text is read before the frame runs.
        string shown = input.Run(line);
        Engine.Frame();
        return shown;
    }

    /// <summary>
    /// Invariant culture keeps "0.1" from becoming "0,1" under comma-decimal locales.
    /// </summary>
    public void Wait(float seconds) => Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));

    public void Dispose() => server.Stop();

    static List<(FieldInfo field, object value)> initial;

    /// <summary>Puts every static field of the scripts and the Malbers stand-in back to its initial value.</summary>
    public static void ResetStatics()
    {
        Engine.Reset();
        // The snapshot is taken once, at the first reset. Open generic types are skipped because
        // their fields can't be read. Const and readonly fields are skipped because they can't be
        // set. DeclaredOnly keeps inherited fields from being listed twice.
        initial ??= new[] { typeof(DataStorage).Assembly, typeof(MalbersAnimations.Animal).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
        // Copied again on every reset so a test that changes an array leaves the snapshot intact.
        foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
    }

    static object Copy(object value)
    {
        // A shallow clone: elements are shared.
        if (value is Array a) return a.Clone();
        if (value is IList list && value.GetType().IsGenericType)
        {
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object e in list) copy.Add(e);
            return copy;
        }
        // Other references, dictionaries and objects among them, are kept as they are.
        return value;
    }
}

public static partial class GameSteps
{
    /// <summary>From the loader to the splash screen.</summary>
    public static Game ToSplashScreen(this Game game)
    {
        game.Wait(4);
        return game;
    }

    public static string SignUp(this Game game, string username, string password, string email)
    {
        game.Do("SplashScreen.ClickDisplaySignUpPanel");
        game.Do("SplashScreen.usernameSignUpText = " + username);
        game.Do("SplashScreen.passwordSignUpText = " + password);
        game.Do("SplashScreen.emailSignupText = " + email);
        game.Do("SplashScreen.ClickRegisterButton");
        // Read right after the click, before the 2-second wait.
        string shown = game.Do("SplashScreen.errorOnRegisteredOnDatabase");
        game.Wait(2);
        return shown;
    }

    public static void LogIn(this Game game, string username, string password)
    {
        game.Do("SplashScreen.ClickDisplayLoginPanel");
        game.Do("SplashScreen.usernameLoginText = " + username);
        game.Do("SplashScreen.passwordLoginText = " + password);
        game.Do("SplashScreen.ClickLoginButton");
    }

    /// <summary>An account stored on the server stand-in, with a grown dragon unless told otherwise.</summary>
    public static Account SeedAccount(this Game game, string username, bool withDragon = true)
    {
        // Ids run 1, 2, 3 in the order accounts are added.
        var a = new Account { id = game.server.accounts.Count + 1, username = username, password = "secret", email = username + "@example.com", crateDate = game.server.Now };
        if (withDragon)
        {
            a.tutorialStep = 17; // past the first-time walkthrough
            // Level 3 on purpose: below the duel gate.
            a.dragon = new Dragon { id = game.server.NextId(), name = "Ember", stage = 1, hunger = 80f, energy = 90, mood = 30, level = 3,
                health = 20, stamina = 10, type = 0, flyLevel = 2, powerLevel = 3, runLevel = 2, swimLevel = 1, miniGameStage = 1,
                colors = new[] { "3_5", "2_4", "1_1", "6_2" }, eyeIndex = 4, bornDate = "1/12/2026", favoriteFood = 0 };
        }
        game.server.accounts.Add(a);
        return a;
    }

    /// <summary>From the loader to a logged-in account whose data is loaded.</summary>
    public static void LogInAndLoad(this Game game, string username, string password = "secret")
    {
        game.ToSplashScreen();
        game.LogIn(username, password);
        game.Wait(2);
    }
}
