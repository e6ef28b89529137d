// The game-server stand-in (stubs/GameServer) on a free loopback port for the network tests: http_proxy points at it
// while it runs; Dispose stops it and clears the setting. Lines it prints (one per request) are kept in Lines.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class GameServerFixture : IDisposable
{
    readonly Process server;
    readonly List<string> lines = new List<string>();

    public GameServerFixture()
    {
        // tests/Game.Tests/bin/<configuration>/<framework>/ → stubs/GameServer/bin/<configuration>/<framework>/
        DirectoryInfo output = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
        // Five parents up from the framework folder: configuration, bin, Game.Tests, tests, root.
        string root = output.Parent.Parent.Parent.Parent.Parent.FullName;
        // The server is built with the same configuration and framework as the tests.
        string dll = Path.Combine(root, "stubs", "GameServer", "bin", output.Parent.Name, output.Name, "GameServer.dll");
        if (!File.Exists(dll)) throw new FileNotFoundException("build stubs/GameServer first", dll);

        // Port 0 lets the OS pick a free port. The probe stops so the server can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        // dotnet test sets DOTNET_HOST_PATH to the host it runs on; otherwise dotnet is taken from
        // PATH.
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        { RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(dll);
        start.ArgumentList.Add(port.ToString());
        server = new Process { StartInfo = start };
        ManualResetEventSlim started = new ManualResetEventSlim();
        // A null Data marks the end of the stream. Any line means the server has started.
        server.OutputDataReceived += (_, e) => { if (e.Data != null) { lock (lines) lines.Add(e.Data); started.Set(); } };
        server.Start();
        // Reading must begin after Start, or no output events come.
        server.BeginOutputReadLine();
        if (!started.Wait(TimeSpan.FromSeconds(20)))   // its first line says it listens
        {
            // A constructor that throws is never disposed by the test, so the server is killed
            // here.
            Dispose();
            throw new InvalidOperationException("the game-server stand-in did not start on port " + port);
        }
        // The proxy is set only once the server listens.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    // The requests the server answered so far ("<time> <from> <method> <url> [<fields>] -> <status> <body>").
    public string[] Lines { get { lock (lines) return lines.ToArray(); } }

    // The server goes down; http_proxy still points at its port.
    public void Stop()
    {
        // Kill(true) takes the process tree. The wait makes sure it is gone before Stop returns.
        if (!server.HasExited) { server.Kill(true); server.WaitForExit(); }
    }

    public void Dispose()
    {
        // The proxy setting is cleared first, so nothing later goes to a dead port.
        Environment.SetEnvironmentVariable("http_proxy", null);
        Stop();
        server.Dispose();
    }
}
