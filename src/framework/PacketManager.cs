using System;
using System.Collections.Generic;

// プロトコルごとの型と受信処理
public class PacketManager
{
	public delegate void PacketHandler(Packet pak);

	// 通信待ち表示をするプロトコル
	public static int[] ShowHideRadarOpcode = new int[0];

	private class Entry
	{
		public Type requestType;
		public Type replyType;
		public Type serializerType;
		public PacketHandler handler;
	}

	private Dictionary<PacketOpcode, Entry> entries_ = new Dictionary<PacketOpcode, Entry>();
	private Queue<Packet> received_ = new Queue<Packet>();
	private List<PacketOpcode> requested_ = new List<PacketOpcode>();

	public void Register(PacketOpcode opcode, Type requestType, Type replyType, Type serializerType, PacketHandler handler)
	{
		entries_[opcode] = new Entry { requestType = requestType, replyType = replyType, serializerType = serializerType, handler = handler };
	}

	// 受信するメッセージの型
	public Type GetMessageType(PacketOpcode opcode)
	{
		Entry e;
		return entries_.TryGetValue(opcode, out e) ? e.replyType : null;
	}

	// message:メッセージまたはその型
	public Type GetSerializerType(object message)
	{
		Type type = message as Type ?? message.GetType();
		foreach (Entry e in entries_.Values)
		{
			if (e.requestType == type || e.replyType == type) return e.serializerType;
		}
		return null;
	}

	// 順番に処理するモード
	public void RequestPacket(Packet pak)
	{
		requested_.Add(pak.m_packetType);
	}

	public void ReceivePacket(Packet pak)
	{
		received_.Enqueue(pak);
	}

	public void Update()
	{
		while (received_.Count > 0)
		{
			if (requested_.Count > 0) requested_.RemoveAt(0);
			HandlePacket(received_.Dequeue());
		}
	}

	public void HandlePacket(Packet pak)
	{
		Entry e;
		if (entries_.TryGetValue(pak.m_packetType, out e) && e.handler != null)
		{
			e.handler(pak);
		}
	}
}
