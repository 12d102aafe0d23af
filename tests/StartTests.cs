/*
 * GameServerProcess starts the stub server with "dotnet" on a free loopback port, gives it its own
 * temporary state file, and waits for its first output line; xUnit creates one per test class and
 * Dispose kills it. Fresh and Clear give each test an empty data folder and reloaded PlayerPrefs
 * around a reset engine. StepUntil pumps frames with real sleeps while web requests complete, and
 * Log captures the console during an action. StartTests boots the GameController roots and checks
 * three cases: a splash login that reaches the main UI, a refused request, and a login with no
 * server listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

// The game-server stand-in (stubs/GameServer, built beside the tests) run as a process on a free loopback port.
public sealed class GameServerProcess : IDisposable
{
    public readonly string Url;
    readonly Process process;
    /// <summary>
    /// A GUID in the name keeps concurrent fixtures from sharing a state file; Dispose deletes the
    /// file.
    /// </summary>
    readonly string state = Path.Combine(Path.GetTempPath(), "gameserver-" + Guid.NewGuid() + ".json");

    public GameServerProcess()
    {
        // Binding port 0 lets the OS choose a free port; the probe is stopped again so the server
        // can bind that port.
        TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        string dir = AppContext.BaseDirectory;
        ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        // The arguments go in this order: server dll, port, state file, config folder.
        // ArgumentList quotes each argument separately, so paths with spaces still work.
        foreach (string a in new[] { Path.Combine(dir, "GameServer.dll"), port.ToString(), state, Path.Combine(dir, "Resources/XML/Config/All") })
            info.ArgumentList.Add(a);
        process = Process.Start(info);
        // Blocks until the server prints its first line, so no request is sent before it is
        // listening.
        process.StandardOutput.ReadLine();   // "GameServer listening on …"
    }

    public void Dispose()
    {
        // Waiting for the exit before deleting makes sure the process has let go of the state
        // file.
        process.Kill();
        process.WaitForExit();
        File.Delete(state);
    }

    // a fresh engine and data folder, the game's requests going to this server
    public string Fresh()
    {
        // A unique folder per test; PlayerPrefs.Reload runs after DataPath changes, so prefs are
        // read from the new, empty folder.
        string data = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid());
        EngineHost.Reset();
        EngineHost.DataPath = data;
        PlayerPrefs.Reload();
        HttpRequest.urlAddress = Url;
        return data;
    }

    public static void Clear(string data)
    {
        EngineHost.Reset();
        PlayerPrefs.Reload();
        // The folder is only deleted if the test actually created it.
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }

    // runs frames until done (the web request completes on a later frame, in real time)
    public static void StepUntil(Func<bool> done)
    {
        // done is checked before each frame, so the loop returns at once if it is already true;
        // otherwise it gives up after 2000 frames, at least 4 s of sleeps, without failing, and
        // callers assert the outcome.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            EngineHost.Step(1);
            Thread.Sleep(2);
        }
    }

    // the lines the game logs while act runs
    public static string Log(Action act)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Console.Out is restored in finally, so a throwing act doesn't leave the console
        // redirected for later tests.
        try { act(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }
}

public class StartTests : IClassFixture<GameServerProcess>, IDisposable
{
    readonly GameServerProcess server;
    readonly string data;

    public StartTests(GameServerProcess server)
    {
        this.server = server;
        data = server.Fresh();
    }

    public void Dispose()
    {
        GameServerProcess.Clear(data);
    }

    // the host's scene roots that the splash and the main UI state reach
    static GameController StartGame()
    {
        // The scene text declares a GameController root with a child "mainUI" that carries MainUI
        // and MainNavTab.
        GameController game = EngineHost.AddToScene("GameController: GameController, GameConfig\n  mainUI: MainUI, MainNavTab")
            .GetComponent<GameController>();
        game.GetComponent<GameConfig>().m_SkipTutorial = true;
        EngineHost.AddToScene("MainCanvas: MainCanvas, RectTransform");
        EngineHost.AddToScene("BattleCanvas: BattleCanvas, RectTransform");
        return game;
    }

    [Fact]
    public void SplashLogsInANewUserAndReachesTheMainUI()
    {
        GameController game = StartGame();
        string log = GameServerProcess.Log(() => GameServerProcess.StepUntil(() => game.state == GameController.State.MainUI));
        // The request's "a=login" shows up in the game's log.
        Assert.Contains("a=login", log);
        Assert.Equal(GameController.State.MainUI, game.state);
        Assert.True(Session.myUserId > 10000);
        Assert.Equal("witch1", Session.myUserData.witchId);
        Assert.Equal(1000, Session.myUserData.coin);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SplashPanel>());
        // Reloading from disk proves the last-login id was saved, not only held in memory.
        PlayerPrefs.Reload();
        Assert.Equal(Session.myUserId, Session.GetLastLoginUserId());
    }

    [Fact]
    public void RefusedRequestReportsFailureWithTheServersAnswer()
    {
        bool? ok = null;
        JsonData answer = null;
        string log = GameServerProcess.Log(() =>
        {
            // 424242 is a user id the server refuses with "no such user".
            UserRequest.Info(424242).ResultEvent.AddListener((s, d) => { ok = s; answer = d; });
            GameServerProcess.StepUntil(() => ok != null);
        });
        Assert.False(ok);
        Assert.Equal("no such user", (string)answer["msg"]);
        Assert.Contains("Error: Error code : 2", log);
    }

    [Fact]
    public void LoginWithoutAServerStopsAtTheSplash()
    {
        // Nothing listens on port 1, so the login request fails.
        HttpRequest.urlAddress = "http://127.0.0.1:1/";
        GameController game = StartGame();
        int frames = 0;
        // Counts 300 frames; ++frames is never true early, so all 300 frames always run.
        string log = GameServerProcess.Log(() => GameServerProcess.StepUntil(() => ++frames > 300));
        Assert.Contains("Error: invilid data : ", log);
        Assert.Equal(GameController.State.Splash, game.state);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SplashPanel>());
    }
}
