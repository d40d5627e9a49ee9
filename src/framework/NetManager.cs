/*
 * Maintains one TCP connection to a game server from a Unity component and moves length-prefixed
 * protobuf packets over it. BeginConnect or ReconnectServer runs DoConnect, which starts
 * StartConnect as a coroutine. On success StartConnect builds the send and receive iterators, and
 * FixedUpdate then advances each by one step per call instead of handing them to Unity. Outgoing
 * packets go through Send or SendPacket into a shared pending list that the send iterator drains;
 * incoming packets are read by the receive iterator, passed to OnPacket and then to any callback
 * registered for their opcode. Subclasses supply encryption and read gating through the abstract
 * hooks, and m_state decides whether FixedUpdate pumps data or counts toward a reconnect.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Security.Cryptography;
using Cryptography;



public abstract class NetManager : MonoBehaviour
{
	//服务器状态
	public enum ConnectionState
	{
		NotConnect,
		Connecting,
		Connected,
		ConnectFailed
	}
	
	public delegate void NetDelegate(ConnectionState state);
	
	public delegate void RevCallBack();
	
	protected int reconnectCount = 0;
	
	public static readonly float RECONNECT_INTERVAL = 5.0f;        //重连尝试间隔；目前因为服务端有时长的数据返回，立即重连无意义，故间隔开一定时间
	/// <summary>
	/// Limit on body length, 102400 bytes, checked by both receive paths; a header announcing more
	/// than this, or no body at all, stops reading.
	/// </summary>
	public static readonly int MAX_PACKET_SIZE = 1024 * 100;       //检查非法包大小,超出时直接断线重连
	protected float reconnectInterval;                             //重连尝试间隔间隔累加器
	protected ConnectionState m_state;
	/// <summary>
	/// Keyed by opcode value, so only one callback per opcode can be pending: a second Send with
	/// the same opcode replaces the first. Entries are removed just before they are invoked.
	/// </summary>
	public Dictionary<int, NetManager.RevCallBack> revCallBackDic = new Dictionary<int, RevCallBack>();
	/// <summary>
	/// Created anew by StartConnect on each successful connect and advanced by hand from
	/// FixedUpdate, never through StartCoroutine.
	/// </summary>
	protected IEnumerator m_sendCoroutine;
	protected IEnumerator m_recvCoroutine;
	
	protected string serverHost = String.Empty;
	protected int serverPort;
	
	protected bool m_sequencePacket = false;                        //是否序列化收发的包
	
	private float m_connectingTime = 0f;
	/// <summary>
	/// Kept across failed attempts; ConnectedDoneProc clears it only after a Connected result, so a
	/// failed first connect is reported again on later reconnects.
	/// </summary>
	protected NetDelegate m_connectDoneDelegate = null;             //连接完成后的回调
	
	void OnDestroy()
	{
		Disconnect();
	}
	
	public byte[] sessionKey {get; set;}                           //当前client-server加密协商的会话密钥
	
	protected PacketCrypt packetCrypt;
	
	[HideInInspector]
	public bool isEncryptProtol;
	
	
	public abstract void OnEncrypt(byte[] data);
	public abstract void OnDecrypt(byte[] data);
	public abstract bool BeCanGetNextMessage();
	
	#region Process network message
	/// <summary>
	/// Does nothing while no socket exists, so after Disconnect nulls the socket the reconnect
	/// timer below does not advance. In the Connected state each call moves the receive iterator,
	/// then the send iterator, one step; whatever they yield is discarded here.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if(IsValidate() == false)
		{
			return ;
		}
		
		if(m_state == ConnectionState.Connected)
		{
			try
			{
				m_recvCoroutine.MoveNext();
				m_sendCoroutine.MoveNext();
				if (m_sequencePacket)
				{
					Singleton<PacketManager>.Instance.Update();             //由PacketManager处理包的序列化/反序列化
				}
			}
			catch(System.Exception e)
			{
				// Any exception from either iterator or PacketManager drops the state to
				// NotConnect but keeps the socket, so later calls take the reconnect branch.
				Singleton<Globals>.Instance.MGSNetManager.ShowNetWait(4096);
				MWDebug.LogError(e.ToString());
				m_state = ConnectionState.NotConnect;
				Debug.Log("ConnectionState.NotConnect" + m_state);
			}
		}
		else if (m_state != ConnectionState.Connecting)
		{
			// Reached in NotConnect or ConnectFailed; for example, with a 0.02 s step, about 250
			// calls pass before ReconnectServer runs.
			reconnectInterval += Time.deltaTime;
			if(reconnectInterval >= RECONNECT_INTERVAL)
			{
				reconnectInterval = 0f;
				ReconnectServer();
			}
		}
	}
	
	/// <summary>
	/// Sends a parsed packet into PacketManager's ordered receive path when m_sequencePacket is
	/// set, otherwise straight to its handler.
	/// </summary>
	protected virtual void OnPacket(Packet pak)
	{
		Debug.Log("Receive Packet: " + pak.m_packetType);
		if (m_sequencePacket)
		{
			Singleton<PacketManager>.Instance.ReceivePacket(pak);
		}
		else
		{
			Singleton<PacketManager>.Instance.HandlePacket(pak);
		}
	}
	
	/// <summary>
	/// Sets Connecting before the connect coroutine runs, so FixedUpdate neither pumps nor
	/// reconnects meanwhile and BeginConnect will not start a second attempt.
	/// </summary>
	protected IEnumerator DoConnect(NetDelegate _dele = null)
	{
		m_connectingTime = 0f;
		m_state = ConnectionState.Connecting;
		
		StartCoroutine(StartConnect(serverHost, serverPort, _dele));

		yield return 0;
	}
	
	/// <summary>
	/// Always stores host, port and callback, but only starts a connect from NotConnect; in other
	/// states the values are just kept for the next ReconnectServer. The user callback is reached
	/// through ConnectedDoneProc.
	/// </summary>
	public void BeginConnect(string host, int port, NetDelegate dele = null)
	{
		serverHost = host;
		serverPort = port;
		m_connectDoneDelegate = dele;
		
		if (ConnectionState.NotConnect == m_state)
		{
			StartCoroutine(DoConnect(delegate(ConnectionState state){ ConnectedDoneProc(state);}));
		}
	}
	
	/// <summary>
	/// Tears down the old socket first so StartConnect can replace it; the subclass hook
	/// ReconnectDoneProc sees the result before the user callback.
	/// </summary>
	protected virtual void ReconnectServer()
	{
		Disconnect();
		
		Debug.Log("[Reconnect:]Request reconnect the server: " + serverHost + " port: " + serverPort);
	
		//回收掉收发消息的coroutine  
		//重启一个新的收发消息的coroutine
		StartCoroutine(DoConnect(delegate(ConnectionState state){ ReconnectDoneProc(state); ConnectedDoneProc(state);}));

	}
	
	private void ConnectedDoneProc(ConnectionState state)
	{
		Debug.Log("do ConnectedDoneProc");
		if (null != m_connectDoneDelegate)
		{
			Debug.Log("do connect done delegate before" + state );
			m_connectDoneDelegate(state);
			Debug.Log("do connect done delegate" + state );
			if (ConnectionState.Connected == state)
			{
				m_connectDoneDelegate = null;
			}
		}	
	}
	
	protected virtual void ReconnectDoneProc (ConnectionState state)
	{
		return ;
	}
	
	/// <summary>
	/// Also resets encryption state, so the next connection starts with isEncryptProtol false and
	/// no packet cipher.
	/// </summary>
	public void Disconnect()
	{
		Close();
		m_state = ConnectionState.NotConnect;
		isEncryptProtol = false;
		packetCrypt = null;
	}
	
	/// <summary>
	/// Queues the packet first, then records the request in PacketManager and stores the callback;
	/// the callback fires when a received packet carries the same opcode value.
	/// </summary>
	public void Send(Packet pak, RevCallBack callBack = null) 
	{
		SendPacket(pak);
		
		if (m_sequencePacket)
		{
			Singleton<PacketManager>.Instance.RequestPacket(pak);
		}
		if(callBack != null)
		{
			revCallBackDic[(int)pak.m_packetType] = callBack;
		}
	}
	
	public ConnectionState State
	{
		get { return m_state; }
	}
	
	public bool Connected
	{
		get 
		{ 
			return (m_state == ConnectionState.Connected); 
		}
	}
	#endregion

	#region Connect Server
	/// <summary>
	/// Shutdown errors are only logged; m_socket is cleared either way.
	/// </summary>
	public void Close()
	{
		try
		{
			if(m_socket != null)
			{
				m_socket.Shutdown(SocketShutdown.Both);
				m_socket.Close();
			}
		}
	    catch(Exception e)
		{
			Debug.LogError("m_socket.Shutdown Exception:" + e.Message);
		}
		
		m_socket = null;
	}
	
	/// <summary>
	/// Completion callback of BeginConnect; a failure is logged and otherwise shows up only as
	/// m_socket.Connected staying false.
	/// </summary>
	private void OnEndConnect(IAsyncResult ar)
	{
		if (m_socket != null)
		{
			try
			{
				m_socket.EndConnect(ar);
			}
			catch(Exception e)
			{
				Debug.LogError("m_socket.EndConnect Exception:" + e.Message);
			}
		}
	}
	
	/// <summary>
	/// ConnectFailed stops the data pump in FixedUpdate and, if a socket still exists, starts the
	/// reconnect countdown.
	/// </summary>
	public void OnAPPBePasued()
	{
		m_state = ConnectionState.ConnectFailed;
	}
	
	/// <summary>
	/// Checks Connected once per frame for up to 10 seconds of summed deltaTime; if BeginConnect
	/// throws, the loop still waits the full timeout. The result callback runs on both success and
	/// failure.
	/// </summary>
	public IEnumerator StartConnect(string host, int port, NetDelegate del)
	{
		m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
	
		if(m_socket == null)
		{
			m_state = ConnectionState.ConnectFailed;
			Debug.LogWarning(" create socket failed");
			yield return 0;
			yield break;
		}

		m_socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
		m_socket.LingerState = new LingerOption(false, 0);		// DontLingerの代わり
		IAsyncResult ar = null;
		try
		{
			ar = m_socket.BeginConnect(host, port, OnEndConnect, null);
		}
		catch(Exception e)
		{
			Debug.LogError("m_socket.BeginConnect Exception:" + e.Message);
		}

		m_connectingTime = 0;
		while(!m_socket.Connected && m_connectingTime < 10.0f)
		{
			m_connectingTime += Time.deltaTime;
			m_state = ConnectionState.Connecting;
			yield return 0;
		}
			
		if(m_socket != null && m_socket.Connected)
		{
			m_state = ConnectionState.Connected;
			// Fresh iterators, so a reconnect does not resume the old connection's loop state.
			m_sendCoroutine = StartSendIE();
			m_recvCoroutine = StartReceiveIE();
			Singleton<Globals>.Instance.MGSNetManager.HideNetWait(4096);
			Debug.LogWarning(" m_socket Connected sucess");
		}
		else
		{
			Debug.Log(" m_socket Connected failed  " + host);
			m_state = ConnectionState.ConnectFailed;
			ShowUI = true;
		}
		
		if(del != null)
		{
			Debug.Log(" m_socket Connected sucess and do del  " + host);
			del(m_state);
		}
		
	}
	
	
	/// <summary>
	/// Blocking form: host must be a literal IPv4 address for IPAddress.Parse, and unlike
	/// StartConnect it creates no send or receive iterators.
	/// </summary>
	public bool Connect(string host, int port)
	{
		
		
		IPEndPoint ipEndPoint = new IPEndPoint(System.Net.IPAddress.Parse(host), port);
		
		m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
	
		if(m_socket == null)
		{
			m_state = ConnectionState.ConnectFailed;
			Debug.LogWarning(" create socket failed");
			return false;
		}

		m_socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
		m_socket.LingerState = new LingerOption(false, 0);		// DontLingerの代わり
		
		
		try
		{
			m_socket.Connect(ipEndPoint);
		}
		catch(Exception e)
		{
			Debug.LogError("m_socket.BeginConnect Exception:" + e.Message);
		}
		m_state = ConnectionState.Connecting;


		if (m_socket != null && m_socket.Connected)
		{
			m_state = ConnectionState.Connected;
			Singleton<Globals>.Instance.MGSNetManager.HideNetWait(4096);
			Debug.LogWarning(" m_socket Connected sucess");
			return true;
		}
		
		Debug.LogWarning(" m_socket Connected failed  " + host);
		m_state = ConnectionState.ConnectFailed;
		ShowUI = true;
		return false;
	}
	
	private bool ShowUI = false;
	#endregion
	
    #region Send and receive Data
    /// <summary>
    /// Sends at most one packet per step after the wait loop. Frame layout: bytes 0 to 3 hold the
    /// total length including the 6-byte header, bytes 4 and 5 the opcode, then the serialized
    /// body; a 20-byte body gives a length field of 26.
    /// </summary>
    public IEnumerator StartSendIE()
    {
		MemoryStream ms = new MemoryStream();
        while (true)
        {
			Debug.Log("sending...");
            //Wait for Begin Connect
            while(Connected == false || m_pendingSendQueue.Count == 0)
            {
                yield return new WaitForSeconds(0.5f);
            }
			
			Packet pak = m_pendingSendQueue[0];
			m_pendingSendQueue.RemoveAt(0);
			ms.SetLength(0);
			// PacketManager picks the serializer type per message object, and a new TypeModel
			// instance is made for each packet.
			Type serializeType = Singleton<PacketManager>.Instance.GetSerializerType(pak.m_object);
			if(serializeType != null)
			{
				TypeModel sss1 = Activator.CreateInstance(serializeType) as TypeModel;
				if(sss1 != null)
				{
					sss1.Serialize(ms, pak.m_object);
				}
			}
			else
			{
				Debug.Log("The Protobuf serializer is error!");
				yield return 0;
			}

			int size = (int)ms.Length;

			size += 6;		// 2 bytes opcode + 4 bytes content length


			byte[] protobuf = new byte[size];

			byte[] headBytes = TypeConvertUtil.intToBytes(size, true);

			protobuf[0] = headBytes[0];
			protobuf[1] = headBytes[1];
			protobuf[2] = headBytes[2];
			protobuf[3] = headBytes[3];
			
			short opcode = (short)pak.m_packetType;
			byte[] bytes = TypeConvertUtil.shortToBytes(opcode, true);
			
			protobuf[4] = bytes[0];
			protobuf[5] = bytes[1];
			
			// OnEncrypt gets the whole frame buffer at this point, with the header already
			// written.
			OnEncrypt(protobuf);
			if (pak.m_packetType == PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ)
			{
				Debug.Log("[NetManager]: Prepare send the login packet 3");
			}
			// Rewinds before Read, since serialization left the stream position at its end.
			ms.Position = 0;
			
			ms.Read(protobuf, 6, (int)ms.Length);
			
			m_socket.Send(protobuf);
			
			// After a reconnect request the iterator yields a wait object before the next packet;
			// driven from FixedUpdate, this costs one step.
			if(pak.m_packetType == PacketOpcode.C2GS_RECONNECT_REQ)
			{
				yield return new WaitForSeconds(1.5f);
			}
        
        }
    }

	/// <summary>
	/// Single-pass form of StartSendIE using the shared ms field; it returns early when
	/// disconnected, when the queue is empty, or when no serializer type is found, in which case
	/// the dequeued packet is not sent.
	/// </summary>
	public void StartSend()
	{
		if (null == ms)
		{
			ms = new MemoryStream();
		}
		//等待连接或者无发送数据包
		if(m_pendingSendQueue.Count == 0 || !Connected)
		{
			return;
		}
		
		Packet pak = m_pendingSendQueue[0];
		m_pendingSendQueue.RemoveAt(0);
		ms.Position = 0;
		ms.SetLength(0);
		Type serializeType = Singleton<PacketManager>.Instance.GetSerializerType(pak.m_object);
		if(serializeType != null)
		{
			TypeModel sss1 = Activator.CreateInstance(serializeType) as TypeModel;
			if(sss1 != null)
			{
				sss1.Serialize(ms, pak.m_object);
			}
		}
		else
		{
			Debug.Log("The Protobuf serializer is error!");
			return ;
		}
		
		int size = (int)ms.Length;
		
		size += 6;		// 2 bytes opcode + 4 bytes content length
		
		byte[] protobuf = new byte[size];
		
		byte[] headBytes = TypeConvertUtil.intToBytes(size, true);
		
		protobuf[0] = headBytes[0];
		protobuf[1] = headBytes[1];
		protobuf[2] = headBytes[2];
		protobuf[3] = headBytes[3];
		

		short opcode = (short)pak.m_packetType;
		byte[] bytes = TypeConvertUtil.shortToBytes(opcode, true);
			
		protobuf[4] = bytes[0];
		protobuf[5] = bytes[1];
		
		
		if (pak.m_packetType == PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ)
		{
			Debug.LogWarning("[NetManager]: Prepare send the login packet 2");
		}

		OnEncrypt(protobuf);
		if (pak.m_packetType == PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ)
		{
			Debug.LogWarning("[NetManager]: Prepare send the login packet 3");
		}

		ms.Position = 0;
		ms.Read(protobuf, 6, (int)ms.Length);

		m_socket.Send(protobuf);
	}
	
	/// <summary>
	/// Only enqueues; the send iterator or StartSend does the socket write.
	/// </summary>
	public void SendPacket(Packet pak)
	{
		//小地图协议网络等待界面显示
		if (Array.IndexOf(PacketManager.ShowHideRadarOpcode, (int)pak.m_packetType) != -1)
		{
			Singleton<Globals>.Instance.MGSNetManager.ShowNetWait((int)pak.m_packetType); 
		}
        // Reconnect requests go to the front of the queue, ahead of anything already waiting.
        if(pak.m_packetType == PacketOpcode.C2GS_RECONNECT_REQ)
        {
			m_pendingSendQueue.Insert(0, pak);
		}
		else
		{
			Debug.Log("sendmsg add " + m_pendingSendQueue.Count);
			m_pendingSendQueue.Add(pak);
		}
	}	
	
	public bool IsValidate()
	{
		return m_socket != null;
	}
	
	/// <summary>
	/// Reads one frame per readable poll: 6 header bytes, then the body. The length is read low
	/// byte first, so header bytes 10 00 00 00 give a total of 16 and a 10-byte body. A size
	/// outside 1 to MAX_PACKET_SIZE sets the restart flag and ends this iterator for good.
	/// </summary>
	public IEnumerator StartReceiveIE()
	{
		while(true)
		{
			if (m_socket == null)
			{
				Debug.LogError("receive message error,socket is null!");
				yield break;
			}
			
			// Poll waits at most 1 microsecond, so an idle socket costs only a quick check per
			// step.
			if(m_socket.Connected && m_socket.Poll(1, SelectMode.SelectRead))
			{
				if(BeCanGetNextMessage())
				{
					if (ForceReadByte(header, header.Length))
					{
						OnDecrypt(header);
						headInt[0] = header[0] & 0xFF;
						headInt[1] = (header[1] << 8) & 0xFF00;
						headInt[2] = (header[2] << 16) & 0xFF0000;
						// Keeps the whole top byte including the sign bit, so a header with its
						// high bit set gives a negative total and fails the size check below.
						headInt[3] = (header[3] << 24) & ~0xFFFFFF;
						int total = headInt[0] | headInt[1] | headInt[2] | headInt[3];
						
						int size = total - 6;
						if (size <= 0 || size > MAX_PACKET_SIZE)			//关闭socket, 让走断线重连逻辑
						{
							Singleton<Globals>.Instance.Is_NextFlagRestart = true;
							yield break;
						}
						
						// Opcode is two bytes, low byte first.
						PacketOpcode opcode = (PacketOpcode)(header[4] | (header[5] << 8));
						byte[] contBytes = new byte[size];
						
						if(ForceReadByte(contBytes, size))
						{
							Packet pak = Packet.Parse(opcode, new MemoryStream(contBytes));
							
							if(pak != null)
							{
								OnPacket(pak);
								RevCallBack revCallBack;
								// Lookup uses the parsed packet's type, and the entry is removed
								// before the call, so each registered callback runs once.
								if (revCallBackDic.TryGetValue((int)pak.m_packetType, out revCallBack))
								{
									revCallBackDic.Remove((int)pak.m_packetType);
									revCallBack();
								}
							}
							else
							{
								Debug.LogError("Unhandler Opcode:0x" + ((int)opcode).ToString("X4"));
							}
						}
					}
				}
				
				//每帧最多处理多少个协议包
				if (++tProcessedPacket > 1)
				{
					// The counter rises on every readable pass, so the iterator yields after every
					// second one, limiting each step to at most two frames.
					tProcessedPacket = 0;
					yield return null;
				}
			}
			else
			{
				//没接收到包，让出资源
				tProcessedPacket = 0;
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// One receive pass without yielding; unlike StartReceiveIE it masks the top header byte with
	/// 0x7F000000, so the total is never negative.
	/// </summary>
	public void StartReceive()
	{
		if (m_socket == null)
		{
			Debug.LogError("receive message error,socket is null!");
			return;
		}
		
		if(m_socket.Connected && m_socket.Poll(1, SelectMode.SelectRead))
		{
			if(BeCanGetNextMessage() && ForceReadByte(header, header.Length))
			{
				OnDecrypt(header);
				headInt[0] = header[0] & 0xFF;
				headInt[1] = (header[1] << 8) & 0xFF00;
				headInt[2] = (header[2] << 16) & 0xFF0000;
				headInt[3] = (header[3] << 24) & 0x7F000000;
				int size = (headInt[0] | headInt[1] | headInt[2] | headInt[3]) - 6;
				if (size <= 0 || size > MAX_PACKET_SIZE)			//关闭socket, 让走断线重连逻辑
				{
					Singleton<Globals>.Instance.Is_NextFlagRestart = true;
					return;
				}
				
				PacketOpcode opcode = (PacketOpcode)(header[4] | (header[5] << 8));
				byte[] contBytes = new byte[size];
				
				if(ForceReadByte(contBytes, size))
				{
					Packet pak = Packet.Parse(opcode, new MemoryStream(contBytes));
					
					if(pak != null)
					{
						OnPacket(pak);
						RevCallBack revCallBack;
						if (revCallBackDic.TryGetValue((int)pak.m_packetType, out revCallBack))
						{
							revCallBackDic.Remove((int)pak.m_packetType);
							revCallBack();
						}
					}
					else
					{
						Debug.LogError("Unhandler Opcode:0x" + ((int)opcode).ToString("X4"));
					}
				}
			}
			
			if (++tProcessedPacket > 1)
			{
				tProcessedPacket = 0;
			}
		}
		else
		{
			tProcessedPacket = 0;
		}
	}
	
	/// <summary>
	/// Fills bytes from index 0 up to len with repeated Receive calls, at most 1024 of them.
	/// Returns true only when exactly len bytes arrived; len 0 returns true without reading, while
	/// a negative len or any exception returns false.
	/// </summary>
	private bool ForceReadByte(byte[] bytes, int len)
	{
		int index = 0;
		int breakCnt = 1024;
		
		try{
			if(len < 0)
			{
				Debug.LogWarning("ForceReadByte len < 0 Close this socket!");
			
				return false;
			}
			
			while (index < len && m_socket.Connected && breakCnt-- > 0)
			{
				index += m_socket.Receive(bytes, index, len - index, SocketFlags.None);
			}
	
			// Closes the socket when the call limit runs out with data still missing; the false
			// result then follows from index < len.
			if(breakCnt <= 0 && index < len)
			{
				m_socket.Close();
				Debug.LogWarning("ForceReadByte 1024 Close this socket! Current Length need read<" + len + "> has been read<" + index + ">");
				
			}	
		}
		catch
		{
			return false;
		}
		
		return index == len;
		
	}
	#endregion
	
	
    #region Protected Member variables

    private Socket m_socket;
    /// <summary>
    /// Reused for every frame header by both receive paths.
    /// </summary>
    private byte[] header = new byte[6]; 
    private int[] headInt = new int[4];
    private bool once = true;                            

	private List<Packet> m_pendingSendQueue = new List<Packet>();        //发送数据包队列;
	private int tProcessedPacket = 0;							//让出协程计数
	
	/// <summary>
	/// Created on first use by StartSend; StartSendIE uses its own local stream.
	/// </summary>
	MemoryStream ms;

    #endregion
}
