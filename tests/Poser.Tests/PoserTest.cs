using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder and settings, and builds the scene through the start's code.
/// </summary>
public abstract class PoserTest : IDisposable
{
    static int nextPort = 5300 + Environment.ProcessId % 500 * 8;
    protected readonly string dataDir = Directory.CreateTempSubdirectory("poser").FullName;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    AccountServer server;

    protected PoserTest()
    {
        foreach (string name in new[] { "POSER_GAMESERVICES_USER", "POSER_FACEBOOK_EMAIL", "POSER_GOOGLE_EMAIL", "POSER_DENY_PERMISSIONS" })
            Environment.SetEnvironmentVariable(name, null);
        Environment.SetEnvironmentVariable("POSER_DATA", dataDir);
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", "http://127.0.0.1:" + (nextPort++) + "/");
        Console.SetOut(output);
    }

    public virtual void Dispose()
    {
        Console.SetOut(console);
        server?.Stop();
        AdMobManager.rewardNextVideo = false;
        PoserUserAccountManager.userKey = string.Empty;
        foreach (PRODUCTS_NAME product in Enum.GetValues(typeof(PRODUCTS_NAME)))
            BillingStore.SetPaid(product.ToString(), false);
    }

    protected static poserMainManager Main { get { return poserMainManager.instance; } }

    /// <summary>
    /// Starts the account server stand-in on the port the app's server URL names.
    /// </summary>
    protected void StartServer()
    {
        server = AccountServer.Start(new Uri(Environment.GetEnvironmentVariable("POSER_SERVER_URL")).Port);
    }

    protected static void Start()
    {
        PoserScene.Build();
    }

    /// <summary>
    /// Buys the products as a user does: the store stand-in set paid by this test's own call,
    /// then the billing manager's purchase, which first logs in through Google Play.
    /// </summary>
    protected void Buy(params string[] _codes)
    {
        if (server == null)
            StartServer();
        Environment.SetEnvironmentVariable("POSER_GAMESERVICES_USER", "buyer");
        foreach (string code in _codes)
        {
            BillingStore.SetPaid(code, true);
            Cmd("BillingManager PurchaseDLC " + code);
            if (Find("SelectAccountPopup").activeSelf)
                Cmd("SelectAccountPopup OnClickLogin 0");
            Cmd("frame wait");
        }
    }

    protected static string Cmd(string _line)
    {
        return PoserCommands.Run(_line);
    }

    protected static GameObject Find(string _name)
    {
        return PoserCommands.Find(_name);
    }

    protected static T Get<T>(string _name) where T : Component
    {
        return Find(_name).GetComponent<T>();
    }

    protected static string Text(string _name)
    {
        return Get<UILabel>(_name).text;
    }

    /// <summary>
    /// Runs frames until the condition holds, as the HTTP answers come back in frames.
    /// </summary>
    protected static void FramesUntil(Func<bool> _condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!_condition() && watch.ElapsedMilliseconds < 10000)
        {
            Host.Frame();
            Thread.Sleep(2);
        }
        Assert.True(_condition());
    }

    /// <summary>
    /// Runs the start program as the README does, with these commands on its standard input. It
    /// starts its own account server, so this test's one stops.
    /// </summary>
    protected string RunStart(string _commands)
    {
        server?.Stop();
        server = null;
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PoserStart.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        info.Environment["POSER_SERVER_PORT"] = new Uri(Environment.GetEnvironmentVariable("POSER_SERVER_URL")).Port.ToString();
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(_commands);
            process.StandardInput.Close();
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }
    }
}
