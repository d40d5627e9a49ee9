using System;
using ProtoBuf;
using ProtoBuf.Meta;

// The game-server messages. Requests and their replies share an opcode (NetManager calls a request's callback when a packet
// of the same opcode comes back). Result fields are always written, so no reply body is empty.
[ProtoContract]
public class LoginGameServerReq
{
	[ProtoMember(1)] public string Account;
	[ProtoMember(2)] public bool Encrypt;           // ask for a session key: from the reply on, frame headers are RC4-ciphered
}

[ProtoContract]
public class LoginGameServerAck
{
	[ProtoMember(1, IsRequired = true)] public int Result;     // 0 = logged in, 1 = refused (no account)
	[ProtoMember(2)] public string Account;
	[ProtoMember(3)] public int PlayerId;
	[ProtoMember(4)] public byte[] SessionKey;      // null: the session stays in plain text
}

[ProtoContract]
public class ReconnectReq
{
	[ProtoMember(1)] public int PlayerId;
}

[ProtoContract]
public class ReconnectAck
{
	[ProtoMember(1, IsRequired = true)] public int Result;     // 0 = session resumed, 1 = unknown player
	[ProtoMember(2)] public int PlayerId;
}

public static class NetMessages
{
	// the contracts compiled into a TypeModel subclass, as protobuf-net's precompiler makes for a Unity build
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
