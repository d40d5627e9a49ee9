using System.Collections.Generic;

// ゲームサーバーとの接続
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

	// 再接続したらセッションを再開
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

	// 暗号化するのはヘッダー6バイトのみ
	public override void OnEncrypt(byte[] data)
	{
		if (isEncryptProtol) packetCrypt.Encrypt(data, 0, 6);
	}

	public override void OnDecrypt(byte[] data)
	{
		if (isEncryptProtol) packetCrypt.Decrypt(data, 0, data.Length);
	}

	public override bool BeCanGetNextMessage() { return true; }
}
