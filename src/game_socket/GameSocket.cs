/*
 * Wraps a non-blocking TCP socket that exchanges UTF-8 text messages, each ending in "<DATA_END>".
 * Callers queue strings with Send and call Handle repeatedly, which uses the socket that Connect
 * creates. Each Handle call reads whatever bytes are available, then sends every queued string as
 * one message. Received text up to the last marker goes to ScriptBase.getScripts, and the text
 * after it is kept for the next read. GetReceiveData then hands the collected entries over as a
 * batch.
 */
using System;
using java.util;
using java.lang;
using kairo.unity.util;
using System.Net.Sockets;
using System.Text;


namespace game_socket
{
	/// <summary>
	/// TCPソケット
	/// </summary>
	public class GameSocket
	{
		public const int STATE_CLOSE = 0;
		public const int STATE_CONNECTED = 1;

		private const int BUFFER_SIZE = 1024;
		
		private Socket _socket;
		
		public int state_;

		private byte[] _read_buffer;
		/// <summary>
		/// The decoder keeps state between reads, so a UTF-8 character split across two Receive
		/// calls is decoded once its remaining bytes arrive; Close resets it.
		/// </summary>
		private Decoder _read_decoder = Encoding.UTF8.GetDecoder ();
		private String _read_rest = string.Empty; // まだ<DATA_END>の来ない受信分
		private Vector<String> _write_buffer;
		
		private Vector<String> _receive_scripts;

		/// <summary>
		/// クラスInit
		/// </summary>
		public GameSocket ()
		{
			_read_buffer = new byte[BUFFER_SIZE];
			_write_buffer = new Vector<string>();
			_receive_scripts = new Vector<string>();

			ChangeState(STATE_CLOSE);
		}

		/// <summary>
		/// サーバーへ接続
		/// </summary>
		/// <returns>
		/// 接続成功
		/// </returns>
		/// <param name='ipOrHost'>
		/// IPまたはホスト名
		/// </param>
		/// <param name='port'>
		/// ポート番号
		/// </param>
		public bool Connect (string ipOrHost, int port)
		{
			_socket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			// 非同期化
			_socket.Blocking = false;
			
			// 接続
			try { _socket.Connect (ipOrHost, port); } catch (SocketException e) { if (e.SocketErrorCode != SocketError.WouldBlock) throw; } // 非同期接続中はWouldBlock
			
			// 状態確認
			_socket.Poll (1, SelectMode.SelectRead); // 読み込みOKか
			_socket.Poll (1, SelectMode.SelectWrite); // 書き込みOKか
			// Only the error poll decides failure; the socket is closed, then Close clears the
			// read state and sets STATE_CLOSE.
			if (_socket.Poll (1, SelectMode.SelectError)) // エラーになっているか
			{
				_socket.Close ();
				_socket = null;
				Close ();
				return false;
			}
			
			ChangeState (STATE_CONNECTED);
			
			return true;
		}
		
		/// <summary>
		/// ソケットクローズ
		/// </summary>
		public void Close ()
		{
			if (_socket != null && _socket.Connected)
				_socket.Close ();
			
			_socket = null;
			_read_rest = string.Empty;
			_read_decoder.Reset ();
			
			ChangeState (STATE_CLOSE);
		}
		
		/// <summary>
		/// 状態変化
		/// </summary>
		/// <param name='state'>
		/// State.
		/// </param>
		private void ChangeState (int state)
		{
			state_ = state;
		}

		/// <summary>
		/// 状態取得
		/// </summary>
		public int GetState()
		{
			return state_;
		}

		/// <summary>
		/// 送信予約
		/// サーバーへ送るときはこれ
		/// </summary>
		public void Send(String script)
		{
			_write_buffer.AddElement(script);
		}

		/// <summary>
		/// 送受信処理
		/// </summary>
		public void Handle ()
		{
			if (_socket.Available > 0)
				Read ();
			Write ();
		}

		/// <summary>
		/// データの受信
		/// </summary>
		private int Read ()
		{
			if (_socket == null)
				return -1;
			
			// At most BUFFER_SIZE (1024) bytes arrive per call, so a longer message is assembled
			// over several Handle calls.
			int length = _socket.Receive (_read_buffer);
			char[] chars = new char[Encoding.UTF8.GetMaxCharCount (length)];
			int count = _read_decoder.GetChars (_read_buffer, 0, length, chars, 0);
			String tmp = _read_rest + new String (chars, 0, count);
			Log.Info ("#### Read " + tmp + " " + JSystem.CurrentTimeMillis(), null);

			int end = tmp.LastIndexOf ("<DATA_END>");
			// Example: tmp "A<DATA_END>B<DATA_END>C" keeps "C" here and passes
			// "A<DATA_END>B<DATA_END>" on; with no marker an empty string is passed on.
			_read_rest = (end < 0) ? tmp : tmp.Substring (end + "<DATA_END>".Length);
			String[] scripts = ScriptBase.getScripts(tmp.Substring (0, tmp.Length - _read_rest.Length));
			for (int i = 0; i < scripts.Length; i ++)
				_receive_scripts.AddElement(scripts[i]);
			
			return length;
		}
		
		/// <summary>
		/// データの送信
		/// </summary>
		private void Write ()
		{
			if (_socket == null)
				return;
			
			if (_write_buffer.Size () == 0)
				return;
			
			String tmp = string.Empty;
			for (int i = 0; i < _write_buffer.Size (); i ++)
				tmp += _write_buffer.ElementAt (i);
			_write_buffer.RemoveAllElements ();

			// Only one marker follows the joined strings, so strings queued between Handle calls
			// go out as one message with nothing between them.
			tmp += "<DATA_END>";
			Log.Info ("#### Write " + tmp, null);
			
			byte[] request = System.Text.Encoding.UTF8.GetBytes (tmp);
			_socket.Send (request);
		}

		public Vector<String> GetReceiveData()
		{
			if (_receive_scripts.Size() == 0)
				return null;

			// Swapping in a new list gives the caller the whole batch; an empty queue yields null,
			// not an empty list.
			Vector<String> tmp = _receive_scripts;
			_receive_scripts = new Vector<String>();

			return tmp;
		}
	}
}
