// Stand-in for the text server behind game_socket.GameSocket: reads each message up to "<DATA_END>" and answers every line of it as one script.
using System.Net.Sockets;
using System.Text;

namespace server
{
	public class TextServer : LoopbackServer
	{
		public const string END = "<DATA_END>";

		public TextServer() : base(ServerSettings.TextPort) { }

		// the answer to a line is "<n>:<line>", n counting the lines this client has sent; each ends in END, as ScriptBase.getScripts splits them
		protected override void Serve(NetworkStream stream)
		{
			StringBuilder pending = new StringBuilder();
			byte[] buffer = new byte[1024];
			char[] chars = new char[1024];
			Decoder decoder = Encoding.UTF8.GetDecoder();
			int count = 0;
			while (true)
			{
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n == 0) return;
				pending.Append(chars, 0, decoder.GetChars(buffer, 0, n, chars, 0));
				string text = pending.ToString();
				int end;
				while ((end = text.IndexOf(END)) >= 0)
				{
					StringBuilder answer = new StringBuilder();
					foreach (string line in text.Substring(0, end).Split('\n'))
					{
						if (line.Length > 0) answer.Append(++count).Append(':').Append(line).Append(END);
					}
					stream.Write(Encoding.UTF8.GetBytes(answer.ToString()));
					text = text.Substring(end + END.Length);
				}
				pending.Clear().Append(text);
			}
		}
	}
}
