// Example of the network parts (nothing in the game uses them): does the Unity host's part around them and no more.
// Starts the stand-in servers of stubs/server, creates the MGSNetManager as Unity would and pumps it once a frame,
// connects, logs in with the name given, drops and reconnects, then sends a line through GameSocket.
//   dotnet run --project examples/Net -- NAME
using System;
using System.Diagnostics;
using System.Threading;
using game_socket;
using server;
using UnityEngine;

public static class NetExample
{
	private static readonly Stopwatch clock_ = Stopwatch.StartNew();
	private static double last_;
	private static MGSNetManager net_;
	private static GameSocket socket_;

	public static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: dotnet run --project examples/Net -- NAME");
			return 2;
		}
		string name = args[0];
		using var game = new GameServer();
		using var text = new TextServer();
		// a scene object with the behaviour: Awake makes it Globals' MGSNetManager
		net_ = new GameObject().AddComponent<MGSNetManager>();

		NetManager.ConnectionState connected = NetManager.ConnectionState.NotConnect;
		net_.BeginConnect(game.Host, game.Port, state => connected = state);
		RunUntil(() => connected != NetManager.ConnectionState.NotConnect);
		Print("connect: " + connected);

		bool replied = false;
		net_.Login(name, false, () => replied = true);
		RunUntil(() => replied);
		Print("login reply: result " + net_.LoginReply.Result + ", account " + net_.LoginReply.Account + ", player " + net_.LoginReply.PlayerId);

		// the server drops the connection; the next request meets it closed and is lost, and the manager reconnects
		// RECONNECT_INTERVAL (5 s) later, resuming the player's session
		game.DropClients();
		Print("server dropped the connection");
		net_.Login(name, false, null);
		RunUntil(() => net_.ReconnectReply != null);
		Print("reconnect reply: result " + net_.ReconnectReply.Result + ", player " + net_.ReconnectReply.PlayerId);

		socket_ = new GameSocket();
		socket_.Connect(text.Host, text.Port);
		socket_.Send("hello from " + name);
		java.util.Vector<string> answer = null;
		RunUntil(() => (answer = socket_.GetReceiveData()) != null);
		for (int i = 0; i < answer.Size(); i++)
		{
			Print("text answer: " + answer.ElementAt(i));
		}
		socket_.Close();
		MonoBehaviour.Destroy(net_);
		return 0;
	}

	// frames 20 ms apart until done (at most 30 s): Time.deltaTime is the real time since the last frame, as in Unity,
	// then the manager's FixedUpdate and the coroutines, and the text socket's send/receive
	private static void RunUntil(Func<bool> done)
	{
		var wait = Stopwatch.StartNew();
		while (!done())
		{
			if (wait.Elapsed.TotalSeconds > 30) throw new TimeoutException("no answer in 30 s");
			Thread.Sleep(20);
			double now = clock_.Elapsed.TotalSeconds;
			Time.deltaTime = (float)(now - last_);
			last_ = now;
			MonoBehaviour.FixedFrame(net_);
			socket_?.Handle();
		}
	}

	private static void Print(string line)
	{
		Console.WriteLine("example: " + line);
	}
}
