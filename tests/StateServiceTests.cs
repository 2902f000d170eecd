/*
 * These tests send state service requests to a StateServer run in its own process. Each test
 * checks which of the four listeners a request calls and what StateService records. The Service
 * class starts the server for a given user on a free loopback port, where an empty user means
 * nobody is signed in. It waits for the server's first output line, points an LUFConfig at it, and
 * kills the process on dispose. The constructor clears StateService's static cache, so every test
 * starts without cached state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DeepThought;
using Xunit;

public class StateServiceTests
{
    /// <summary>The stand-in service in its own process on a free loopback port.</summary>
    sealed class Service : IDisposable
    {
        readonly Process _process;
        public readonly LUFConfig config;

        public Service(string user)
        {
            // Port 0 lets the operating system choose a free port. The probe is stopped so that
            // the server can bind to that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string server = Path.Combine(AppContext.BaseDirectory, "StateServer.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" " + port + " " + user) { RedirectStandardOutput = true });
            // This blocks until the server writes its first line, which serves as the ready
            // signal. The content of the line is ignored.
            _process.StandardOutput.ReadLine();
            config = (LUFConfig)Neuron.generate("<LUFConfig url=\"127.0.0.1:" + port + "/state/\" iv_ID=\"test\" encryption=\"false\"/>", null);
        }

        public void Dispose()
        {
            // Waiting for the exit makes sure the process has ended before the next Service
            // starts.
            _process.Kill();
            _process.WaitForExit();
        }
    }

    /// <summary>
    /// run returns this same list and clears it on its next call. Any assertion on the result must
    /// therefore happen before the next run.
    /// </summary>
    readonly List<string> _heard = new List<string>();
    Neuron _last;

    public StateServiceTests()
    {
        NeuronFactoryStore.add<LUFConfig>("LUFConfig");
        StateService.clearCache();
    }

    List<string> run(AStateServiceRequest request)
    {
        _heard.Clear();
        // Each listener adds its own name to the list. A request that called several listeners
        // would show all of their names, in call order.
        request.setListeners(e => hear("success", e), e => hear("failure", e), e => hear("signedIn", e), e => hear("notSignedIn", e));
        request.execute();
        return _heard;
    }

    void hear(string listener, Neuron eData)
    {
        _heard.Add(listener);
        _last = eData;
    }

    [Fact]
    public void GetTokenReachesTheListenerForWhoIsSignedInAndStateServiceRecordsIt()
    {
        using (var service = new Service("alice"))
        {
            Assert.Equal(new[] { "success" }, run(new GetToken(service.config)));
            Assert.Equal("alice", _last.getChild("username").Text);
            Assert.NotEmpty(_last.getChild("token").Text);
            Assert.True(StateService.IsSignedIn);
            Assert.Equal("alice", StateService.Username);
        }
        using (var service = new Service(""))
        {
            // An empty user leads to notSignedIn. IsSignedIn is false afterwards, so StateService
            // also records that nobody is signed in.
            Assert.Equal(new[] { "notSignedIn" }, run(new GetToken(service.config)));
            Assert.False(StateService.IsSignedIn);
        }
    }

    [Fact]
    public void IsUserSignedInTellsTheSignedInOrFailureListener()
    {
        using (var service = new Service("alice"))
        {
            Assert.Equal(new[] { "signedIn" }, run(new IsUserSignedIn(service.config)));
        }
        using (var service = new Service(""))
        {
            Assert.Equal(new[] { "failure" }, run(new IsUserSignedIn(service.config)));
            // The failure listener receives event data whose Text is Unauthorized.
            Assert.Equal("Unauthorized", _last.Text);
        }
    }

    [Fact]
    public void SavedStateIsLoadedBackFromTheService()
    {
        using (var service = new Service("alice"))
        {
            Assert.Equal(new[] { "success" }, run(new SaveState(service.config, "level 3", 3, 2)));
            // Clearing the cache here forces GetState to fetch the state from the service instead
            // of answering from the save.
            StateService.clearCache();
            var load = new GetState(service.config, 3, 2);
            Assert.Equal(new[] { "success" }, run(load));
            Assert.Equal("level 3", load.GetStateString);
        }
    }

    [Fact]
    public void WithNobodySignedInNothingIsSaved()
    {
        using (var service = new Service(""))
        {
            // With nobody signed in, both saving and loading report notSignedIn.
            Assert.Equal(new[] { "notSignedIn" }, run(new SaveState(service.config, "level 3", 3, 2)));
            Assert.Equal(new[] { "notSignedIn" }, run(new GetState(service.config, 3, 2)));
        }
    }

    [Fact]
    public void GetStateAnswersFromTheCacheUntilItIsCleared()
    {
        LUFConfig config;
        using (var service = new Service("alice"))
        {
            config = service.config;
            run(new SaveState(config, "cached", 1, 1));
            StateService.clearCache();
            run(new GetState(config, 1, 1));
        }
        // At this point the server process has been killed, so this request can only succeed from
        // the cache filled by the earlier GetState.
        var load = new GetState(config, 1, 1);
        Assert.Equal(new[] { "success" }, run(load));
        Assert.Equal("cached", load.GetStateString);

        StateService.clearCache();
        // Once the cache is cleared, the same request has no server to reach and reports failure.
        Assert.Equal(new[] { "failure" }, run(new GetState(config, 1, 1)));
    }
}
