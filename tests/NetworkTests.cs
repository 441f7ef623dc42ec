using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    static NetworkHandler Net => World.Get<NetworkHandler>();
    static UserDataManager User => World.Get<UserDataManager>();

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static Server StartServer()
    {
        Server server = new Server(FreePort());
        server.Start();
        return server;
    }

    /// <summary>Frames run while the requests go on in real time.</summary>
    static void Until(Func<bool> condition, double seconds = 10)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.Empty(Engine.Exceptions);
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
            Engine.Step();
            Thread.Sleep(5);
        }
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Starts a call as the game does and returns what the callback made of its result.</summary>
    static T Call<T>(Action<OnNetworkResult> call, Func<NetworkResult, T> callback)
    {
        bool done = false;
        T value = default(T);
        call(result => { value = callback(result); done = true; });
        Until(() => done);
        return value;
    }

    static bool Upload(string uid, string name, params (string nation, double time)[] clears)
    {
        User.UID = uid;
        User.UNick = name;
        List<ClearNationData> list = clears.Select(c => new ClearNationData(c.nation, c.time, Color.green)).ToList();
        return Call(cb => Net.updateNationRecordForMobile(list, cb), NetworkHandlerCallback.OnUpdateNationRecordForMobile);
    }

    static List<RankUser> Records(string nation) => Call(cb => Net.selectNationRecords(nation, cb), NetworkHandlerCallback.OnSelectNationRecords);

    static bool Access(string uid, string name) => Call(cb => Net.access("fb-token", uid, name, cb), NetworkHandlerCallback.onAccess);

    static bool Sync() => Call(cb => Net.selectUserDataForMobile(cb), NetworkHandlerCallback.onSelectUserDataForMobile);

    static bool NewVersion()
    {
        bool newer = false;
        Assert.True(Call(cb => Net.version(cb), r => NetworkHandlerCallback.onVersion(r, out newer)));
        return newer;
    }

    [Fact]
    public void VersionTellsWhetherTheServerIsNewer()
    {
        using (Server server = StartServer())
        using (World world = new World())
        {
            NetworkHandler.SERVER_IP = server.BaseUrl;
            Assert.False(NewVersion());
            server.Version = "1.10.0";
            Assert.True(NewVersion());
            server.Version = "0.9.9";
            Assert.False(NewVersion());
        }
    }

    [Fact]
    public void AccessStoresTheSessionTokenThatLaterCallsCarry()
    {
        using (Server server = StartServer())
        using (World world = new World())
        {
            NetworkHandler.SERVER_IP = server.BaseUrl;
            Assert.False(Sync());
            Assert.True(Access("u1", "Ann"));
            Assert.NotEmpty(User.sessionToken);
            Assert.NotEqual("u1", User.UID);

            // selectUserDataForMobile sends no userid: the server knows the caller by the token.
            Assert.True(Sync());
            Assert.Equal("u1", User.UID);
        }
    }

    [Fact]
    public void SelectNationRecordsListsBestTimesEmptyWithoutRecordsNullOnFailure()
    {
        using (Server server = StartServer())
        using (World world = new World())
        {
            NetworkHandler.SERVER_IP = server.BaseUrl;
            Assert.Empty(Records("Cuba"));
            Assert.True(Upload("u1", "Ann", ("Cuba", 30), ("Japan", 8)));
            Assert.True(Upload("u2", "Bob", ("Cuba", 20)));
            Assert.True(Upload("u1", "Ann", ("Cuba", 40)));

            List<RankUser> cuba = Records("Cuba");
            Assert.Equal(new[] { "u2 Bob 20", "u1 Ann 30" }, cuba.Select(u => u.userId + " " + u.name + " " + u.clearTime));
            Assert.All(cuba, u => Assert.Equal("Cuba", u.nation));
            Assert.All(cuba, u => Assert.False(u.isReplay));
            Assert.Empty(Records("Chile"));

            server.Stop();
            Assert.Null(Records("Cuba"));
        }
    }

    [Fact]
    public void SelectUserDataMergesClearsAndSyncsStarsAndMinesWithTheNewerSide()
    {
        using (Server server = StartServer())
        using (World world = new World())
        {
            NetworkHandler.SERVER_IP = server.BaseUrl;
            Assert.True(Upload("u1", "Ann", ("Cuba", 12), ("Japan", 5)));
            Assert.True(Access("u1", "Ann"));
            GameManager game = World.Get<GameManager>();
            User.SetClearNationData(game.GetNationInfoData("Cuba"), 10, 1);
            User.SetClearNationData(game.GetNationInfoData("Chile"), 20, 2);
            User.Star = 7;
            User.Mine = 3;

            // The server has no stars or mines yet: the local ones go up, with the clears it lacks.
            Assert.True(Sync());
            Assert.Equal(new[] { 10.0, 5.0, 20.0 }, new[] { "Cuba", "Japan", "Chile" }.Select(n => User.GetClearNationData(n).time));
            Until(() => Records("Cuba").Single().clearTime == 10 && Records("Chile").Any(u => u.userId == "u1" && u.clearTime == 20));
            Until(() => Call(cb => Net.selectUserDataForMobile(cb), r => r.data["profile"] as Dictionary<string, object>) is var p
                && Convert.ToInt32(p["star"]) == 7 && Convert.ToInt32(p["mine"]) == 3);
            Assert.Equal(7, User.Star);

            // The server's values are newer than the local ones: they replace them.
            Assert.True(Call(cb => Net.updatePropertyForMobile(4, 9, cb), NetworkHandlerCallback.OnUpdatePropertyForMobile));
            User.propertyUpdatedAt = DateTime.Now.AddHours(-1);
            Assert.True(Sync());
            Assert.Equal(9, User.Star);
            Assert.Equal(4, User.Mine);

            // A user with no clears may get no "records": the balances still sync.
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Assert.True(NetworkHandlerCallback.onSelectUserDataForMobile(new NetworkResult(
                "{\"code\":\"200\",\"data\":{\"profile\":{\"userid\":\"u1\",\"mine\":2,\"star\":6,\"propertyUpdatedAt\":" + now + "},\"time\":" + now + "}}")));
            Assert.Equal(6, User.Star);
        }
    }

    [Fact]
    public void AReplayUploadedCompressedComesBackDecoded()
    {
        using (Server server = StartServer())
        using (World world = new World())
        {
            NetworkHandler.SERVER_IP = server.BaseUrl;
            string replay = "[{\"frame\":12,\"x\":3,\"y\":4,\"action\":1}]";
            MemoryStream memory = new MemoryStream();
            using (GZipStream gzip = new GZipStream(memory, CompressionMode.Compress))
                gzip.Write(Encoding.UTF8.GetBytes(replay));
            User.UID = "u1";
            User.UNick = "Ann";
            Assert.True(Call(cb => Net.updateNationRecordWithReplay(new ClearNationData("Cuba", 15, Color.green), Convert.ToBase64String(memory.ToArray()), true, cb),
                NetworkHandlerCallback.OnUpdateNationRecordForMobile));

            User.UID = "u2";
            RankUser ranked = Records("Cuba").Single();
            Assert.True(ranked.isReplay);
            NationReplayData data = Call(cb => Net.selectNationReplayData(ranked, cb), NetworkHandlerCallback.OnSelectNationReplayData);
            Assert.Equal(replay, data._rawReplayData);
            Assert.Equal("Ann", data._userName);
            Assert.Equal("Cuba", data._nation);
        }
    }

    [Fact]
    public void NoNetworkGives999WithoutARequestAndAnEmptyReplyGives500()
    {
        using (HttpListener empty = new HttpListener())
        using (World world = new World())
        {
            int requests = 0;
            NetworkHandler.SERVER_IP = "http://127.0.0.1:" + FreePort() + "/";
            empty.Prefixes.Add(NetworkHandler.SERVER_IP);
            empty.Start();
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = await empty.GetContextAsync();
                        Interlocked.Increment(ref requests);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            });

            Application.internetReachability = NetworkReachability.NotReachable;
            List<NetworkResult> offline = new List<NetworkResult>();
            Net.access("fb-token", "u1", "Ann", offline.Add);
            Net.selectUserDataForMobile(offline.Add);
            Assert.Equal(new[] { "999", "999" }, offline.Select(r => r.code));
            Assert.DoesNotContain(offline, r => r.success);
            Engine.Run(0.2f);
            Thread.Sleep(200);
            Assert.Equal(0, Volatile.Read(ref requests));

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            NetworkResult reply = Call(cb => Net.access("fb-token", "u1", "Ann", cb), r => r);
            Assert.Equal("500", reply.code);
            Assert.False(NetworkHandlerCallback.onAccess(reply));
            Assert.Empty(User.sessionToken);
            Assert.Equal(1, Volatile.Read(ref requests));
        }
    }
}
