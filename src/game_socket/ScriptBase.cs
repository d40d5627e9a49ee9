using System;

namespace game_socket
{
	// テキストサーバーのスクリプト(区切りは<DATA_END>)
	public class ScriptBase
	{
		public static string[] getScripts(string text)
		{
			return text.Split(new string[] { "<DATA_END>" }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
