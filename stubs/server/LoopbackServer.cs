// Stand-in for the game's servers: the shared part of the local test servers (loopback listener, a thread per client, dropping clients on demand).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace server
{
	public static class ServerSettings
	{
		public static string Host = "127.0.0.1";
		// 0: any free port (the servers then tell theirs through Port)
		public static int GamePort = 0;
		public static int TextPort = 0;
	}

	public abstract class LoopbackServer : IDisposable
	{
		private readonly TcpListener listener_;
		private readonly List<Socket> clients_ = new List<Socket>();

		protected LoopbackServer(int port)
		{
			IPAddress address = IPAddress.Parse(ServerSettings.Host);
			if (!IPAddress.IsLoopback(address)) throw new ArgumentException("the stand-in servers listen on loopback only: " + address);
			listener_ = new TcpListener(address, port);
			listener_.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public string Host { get { return ServerSettings.Host; } }
		public int Port { get { return ((IPEndPoint)listener_.LocalEndpoint).Port; } }

		// one client's conversation; returns when the client leaves or is dropped
		protected abstract void Serve(NetworkStream stream);

		private void Accept()
		{
			while (true)
			{
				Socket client;
				try { client = listener_.AcceptSocket(); }
				catch (Exception) { return; }
				lock (clients_) clients_.Add(client);
				new Thread(() => Run(client)) { IsBackground = true }.Start();
			}
		}

		private void Run(Socket client)
		{
			try { Serve(new NetworkStream(client, true)); }
			catch (Exception e)
			{
				// a client that leaves or is dropped ends its conversation quietly; anything else (a bad frame) is logged and drops it
				if (!(e is System.IO.IOException || e is SocketException || e is ObjectDisposedException)) Console.Error.WriteLine("server: " + e.Message);
			}
			finally
			{
				lock (clients_) clients_.Remove(client);
				client.Close();
			}
		}

		// closes every client connection now (the listener stays open for reconnects)
		public void DropClients()
		{
			lock (clients_)
			{
				foreach (Socket c in clients_) c.Close();
				clients_.Clear();
			}
		}

		public void Dispose()
		{
			listener_.Stop();
			DropClients();
		}
	}
}
