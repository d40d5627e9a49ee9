using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cryptography;
using game_socket;
using server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The network classes against the stand-in servers on loopback, driven frame by frame as the Unity host does
	// (examples/Net is the start: it shows them as a program).
	public class NetTests : IDisposable
	{
		private readonly GameServer server_ = new GameServer();
		private readonly MGSNetManager net_ = new GameObject().AddComponent<MGSNetManager>();

		public void Dispose()
		{
			MonoBehaviour.Destroy(net_);
			server_.Dispose();
		}

		// runs frames until done, for at most 10 s of real time; each frame is 0.1 s of game time and 20 ms of real time:
		// the 5 s reconnect wait takes 1 s, the 10 s connect timeout 2 s
		private bool RunUntil(Func<bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (!done() && clock.ElapsedMilliseconds < 10000) {
				Time.deltaTime = 0.1f;
				MonoBehaviour.FixedFrame(net_);
				Thread.Sleep(20);
			}
			return done();
		}

		private void Connect()
		{
			NetManager.ConnectionState result = NetManager.ConnectionState.NotConnect;
			net_.BeginConnect(server_.Host, server_.Port, state => result = state);
			Assert.True(RunUntil(() => result != NetManager.ConnectionState.NotConnect));
			Assert.Equal(NetManager.ConnectionState.Connected, result);
			Assert.Same(net_, Singleton<Globals>.Instance.MGSNetManager);
		}

		private void LogIn(string account, bool encrypt)
		{
			bool replied = false;
			net_.Login(account, encrypt, () => replied = true);
			Assert.True(RunUntil(() => replied));
			Assert.Equal(0, net_.LoginReply.Result);
			Assert.Equal(account, net_.LoginReply.Account);
		}

		[Fact]
		public void NetManagerConnectsLogsInAndGetsTheReplyThroughItsCallback()
		{
			Connect();
			LogIn("alice", false);
			Assert.False(net_.isEncryptProtol);
			// a callback that sends the next request with its own callback; each runs once, for its own reply only
			int logins = 0;
			bool reconnected = false;
			net_.Login("bob", false, () => {
				logins++;
				net_.Send(new Packet(PacketOpcode.C2GS_RECONNECT_REQ, new ReconnectReq { PlayerId = net_.LoginReply.PlayerId }), () => reconnected = true);
			});
			Assert.True(RunUntil(() => reconnected));
			net_.Login("carol", false, null);
			Assert.True(RunUntil(() => net_.LoginReply.Account == "carol"));
			Assert.Equal(1, logins);
		}

		[Fact]
		public void ARefusedConnectionGivesConnectFailedThroughTheCallback()
		{
			// a port where nothing listens
			var closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			NetManager.ConnectionState result = NetManager.ConnectionState.NotConnect;
			net_.BeginConnect("127.0.0.1", port, state => result = state);
			Assert.True(RunUntil(() => result != NetManager.ConnectionState.NotConnect));
			Assert.Equal(NetManager.ConnectionState.ConnectFailed, result);
		}

		[Fact]
		public void NetManagerReconnectsAfterTheServerDropsTheConnection()
		{
			Connect();
			LogIn("carol", false);
			server_.DropClients();
			// the next request meets the closed connection: it is lost, the wait shows, and 5 s later the manager reconnects
			net_.Login("lost", false, null);
			Assert.True(RunUntil(() => net_.State != NetManager.ConnectionState.Connected));
			Assert.True(net_.IsNetWaitShowing());
			Assert.True(RunUntil(() => net_.ReconnectReply != null));
			Assert.Equal(0, net_.ReconnectReply.Result);
			Assert.Equal(net_.LoginReply.PlayerId, net_.ReconnectReply.PlayerId);
			Assert.False(net_.IsNetWaitShowing());
			LogIn("carol", false);
		}

		[Fact]
		public void WithEncryptionOnBothSidesAgree()
		{
			Connect();
			LogIn("dave", true);
			Assert.Equal(16, net_.sessionKey.Length);
			Assert.True(net_.isEncryptProtol);
			// a ciphered request, read right by the server, and its ciphered reply, read right by the client
			bool replied = false;
			net_.Send(new Packet(PacketOpcode.C2GS_RECONNECT_REQ, new ReconnectReq { PlayerId = net_.LoginReply.PlayerId }), () => replied = true);
			Assert.True(RunUntil(() => replied));
			Assert.Equal(0, net_.ReconnectReply.Result);
			Assert.Equal(net_.LoginReply.PlayerId, net_.ReconnectReply.PlayerId);
			Assert.False(Singleton<Globals>.Instance.Is_NextFlagRestart);
		}

		[Fact]
		public void GameSocketSendsAMessageAndReadsTheAnswer()
		{
			using var text = new TextServer();
			var socket = new GameSocket();
			Assert.True(socket.Connect(text.Host, text.Port));
			socket.Send("hello\n");
			socket.Send("world\n");
			// an answer longer than the read buffer, cut inside a character, comes whole
			string line = new StringBuilder().Insert(0, "牧場", 400).ToString();
			socket.Send(line);
			var scripts = new List<string>();
			var clock = Stopwatch.StartNew();
			while (scripts.Count < 3 && clock.ElapsedMilliseconds < 5000) {
				socket.Handle();
				var data = socket.GetReceiveData();
				for (int i = 0; data != null && i < data.Size(); i++) {
					scripts.Add(data.ElementAt(i));
				}
				Thread.Sleep(2);
			}
			socket.Close();
			Assert.Equal(new[] { "1:hello", "2:world", "3:" + line }, scripts);
			// a port where nothing listens: the connect fails and the socket stays closed
			var closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			var refused = new GameSocket();
			Assert.False(refused.Connect("127.0.0.1", port));
			Assert.Equal(GameSocket.STATE_CLOSE, refused.GetState());
		}

		[Fact]
		public void Arc4MatchesTheRc4TestVectorAndSplitCallsContinueTheKeystream()
		{
			byte[] data = Encoding.ASCII.GetBytes("Attack at dawn");
			new ARC4(Encoding.ASCII.GetBytes("Secret")).Process(data, 0, data.Length);
			Assert.Equal("45A01F645FC35B383552544B9BF5", Convert.ToHexString(data));
			var split = new ARC4(Encoding.ASCII.GetBytes("Secret"));
			byte[] parts = Encoding.ASCII.GetBytes("Attack at dawn");
			split.Process(parts, 0, 5);
			split.Process(parts, 5, 9);
			Assert.Equal(data, parts);
			new ARC4(Encoding.ASCII.GetBytes("Secret")).Process(parts, 0, parts.Length);
			Assert.Equal("Attack at dawn", Encoding.ASCII.GetString(parts));
		}

		[Fact]
		public void PublisherNotifiesItsSubscriber()
		{
			var publisher = new NetReceiverPublisher();
			var heard = new List<object>();
			publisher.Notified += (name, args) => { heard.Add(name); heard.AddRange(args); };
			publisher.NotifySaveScordToOss(7, "saves", "slot1");
			Assert.Equal(new object[] { NetReceiverPublisher.SERVER_ALLOW_PUT_TO_OSS, 7, "saves", "slot1" }, heard);
		}
	}
}
