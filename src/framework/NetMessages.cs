using System;
using ProtoBuf;
using ProtoBuf.Meta;

// ゲームサーバーのメッセージ
[ProtoContract]
public class LoginGameServerReq
{
	[ProtoMember(1)] public string Account;
	[ProtoMember(2)] public bool Encrypt;           // セッションキーを要求
}

[ProtoContract]
public class LoginGameServerAck
{
	[ProtoMember(1, IsRequired = true)] public int Result;     // 0:ログイン 1:拒否
	[ProtoMember(2)] public string Account;
	[ProtoMember(3)] public int PlayerId;
	[ProtoMember(4)] public byte[] SessionKey;      // nullなら暗号化しない
}

[ProtoContract]
public class ReconnectReq
{
	[ProtoMember(1)] public int PlayerId;
}

[ProtoContract]
public class ReconnectAck
{
	[ProtoMember(1, IsRequired = true)] public int Result;     // 0:再開 1:不明なプレイヤー
	[ProtoMember(2)] public int PlayerId;
}

public static class NetMessages
{
	// 事前コンパイルしたシリアライザ
	public static readonly Type SerializerType = Compile().GetType();

	private static TypeModel Compile()
	{
		RuntimeTypeModel model = RuntimeTypeModel.Create();
		foreach (Type t in new Type[] { typeof(LoginGameServerReq), typeof(LoginGameServerAck), typeof(ReconnectReq), typeof(ReconnectAck) })
		{
			model.Add(t, true);
		}
		return model.Compile();
	}
}
