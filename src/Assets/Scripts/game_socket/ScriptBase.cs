using System;

namespace game_socket
{
	// Scripts from the text server: the server ends each one with "<DATA_END>".
	public class ScriptBase
	{
		public static string[] getScripts(string text)
		{
			return text.Split(new string[] { "<DATA_END>" }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
