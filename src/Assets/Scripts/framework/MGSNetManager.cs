using System.Collections.Generic;

// The game's connection to its game server: the concrete NetManager that Globals hands out. It logs in, resumes the
// session after a reconnect, turns on the header cipher when the server gives a session key, and keeps the net-wait reasons.
public class MGSNetManager : NetManager
{
	private HashSet<int> waitReasons_ = new HashSet<int>();

	public LoginGameServerAck LoginReply;
	public ReconnectAck ReconnectReply;

	void Awake()
	{
		Singleton<Globals>.Instance.MGSNetManager = this;
		PacketManager manager = Singleton<PacketManager>.Instance;
		manager.Register(PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ, typeof(LoginGameServerReq), typeof(LoginGameServerAck), NetMessages.SerializerType, OnLoginReply);
		manager.Register(PacketOpcode.C2GS_RECONNECT_REQ, typeof(ReconnectReq), typeof(ReconnectAck), NetMessages.SerializerType, OnReconnectReply);
	}

	public void ShowNetWait(int reason) { waitReasons_.Add(reason); }
	public void HideNetWait(int reason) { waitReasons_.Remove(reason); }
	public bool IsNetWaitShowing() { return waitReasons_.Count > 0; }

	public void Login(string account, bool encrypt, RevCallBack callBack)
	{
		Send(new Packet(PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ, new LoginGameServerReq { Account = account, Encrypt = encrypt }), callBack);
	}

	private void OnLoginReply(Packet pak)
	{
		LoginReply = (LoginGameServerAck)pak.m_object;
		if (LoginReply.SessionKey != null)
		{
			sessionKey = LoginReply.SessionKey;
			packetCrypt = new PacketCrypt(sessionKey);
			isEncryptProtol = true;
		}
	}

	// a new connection: resume the logged-in player's session before anything else queued goes out
	protected override void ReconnectDoneProc(ConnectionState state)
	{
		if (state == ConnectionState.Connected && LoginReply != null && LoginReply.Result == 0)
		{
			Send(new Packet(PacketOpcode.C2GS_RECONNECT_REQ, new ReconnectReq { PlayerId = LoginReply.PlayerId }));
		}
	}

	private void OnReconnectReply(Packet pak)
	{
		ReconnectReply = (ReconnectAck)pak.m_object;
	}

	// the body is copied in after this call and the receiver deciphers only the 6 header bytes: the header is what is ciphered
	public override void OnEncrypt(byte[] data)
	{
		if (isEncryptProtol) packetCrypt.Encrypt(data, 0, 6);
	}

	public override void OnDecrypt(byte[] data)
	{
		if (isEncryptProtol) packetCrypt.Decrypt(data, 0, data.Length);
	}

	// the game never holds incoming messages back
	public override bool BeCanGetNextMessage() { return true; }
}
