using System;
using System.IO;
using ProtoBuf.Meta;

// 通信パケット
public class Packet
{
	public PacketOpcode m_packetType;
	public object m_object;

	public Packet(PacketOpcode type, object obj)
	{
		m_packetType = type;
		m_object = obj;
	}

	// 受信したデータを読む(未登録ならnull)
	public static Packet Parse(PacketOpcode opcode, Stream stream)
	{
		PacketManager manager = Singleton<PacketManager>.Instance;
		Type messageType = manager.GetMessageType(opcode);
		if (messageType == null)
		{
			return null;
		}
		TypeModel model = Activator.CreateInstance(manager.GetSerializerType(messageType)) as TypeModel;
		return new Packet(opcode, model.Deserialize(stream, null, messageType));
	}
}
