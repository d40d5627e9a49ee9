// Stand-in for the game server (GS): answers login and reconnect frames [u32 total length LE][u16 opcode LE][protobuf body] from their bodies.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using ProtoBuf.Meta;

namespace server
{
	public class GameServer : LoopbackServer
	{
		private readonly TypeModel model_ = (TypeModel)Activator.CreateInstance(NetMessages.SerializerType);
		private readonly Dictionary<string, int> playerIds_ = new Dictionary<string, int>();

		public GameServer() : base(ServerSettings.GamePort) { }

		protected override void Serve(NetworkStream stream)
		{
			PacketCrypt crypt = null;
			byte[] header = new byte[6];
			while (true)
			{
				try { stream.ReadExactly(header); }
				catch (EndOfStreamException) { return; }
				if (crypt != null) crypt.Decrypt(header, 0, 6);
				int total = BinaryPrimitives.ReadInt32LittleEndian(header);
				PacketOpcode opcode = (PacketOpcode)BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(header, 4, 2));
				if (total <= 6 || total > 6 + NetManager.MAX_PACKET_SIZE) throw new IOException("bad frame length " + total);
				byte[] body = new byte[total - 6];
				stream.ReadExactly(body);
				object reply;
				byte[] key = null;
				switch (opcode)
				{
					case PacketOpcode.C2GS_LOGIN_GAME_SERVER_REQ:
						LoginGameServerReq login = Read<LoginGameServerReq>(body);
						LoginGameServerAck ack = new LoginGameServerAck { Result = string.IsNullOrEmpty(login.Account) ? 1 : 0, Account = login.Account };
						if (ack.Result == 0)
						{
							ack.PlayerId = PlayerId(login.Account);
							if (login.Encrypt) key = ack.SessionKey = RandomNumberGenerator.GetBytes(16);
						}
						reply = ack;
						break;
					case PacketOpcode.C2GS_RECONNECT_REQ:
						ReconnectReq reconnect = Read<ReconnectReq>(body);
						bool known;
						lock (playerIds_) known = playerIds_.ContainsValue(reconnect.PlayerId);
						reply = new ReconnectAck { Result = known ? 0 : 1, PlayerId = reconnect.PlayerId };
						break;
					default:
						throw new IOException("unknown opcode 0x" + ((int)opcode).ToString("X4"));
				}
				stream.Write(Frame(opcode, reply, crypt));
				// the reply that carries the key still goes out plain; everything after it is ciphered both ways
				if (key != null) crypt = new PacketCrypt(key);
			}
		}

		private int PlayerId(string account)
		{
			lock (playerIds_)
			{
				if (!playerIds_.TryGetValue(account, out int id)) playerIds_[account] = id = playerIds_.Count + 1;
				return id;
			}
		}

		private T Read<T>(byte[] body)
		{
			return (T)model_.Deserialize(new MemoryStream(body), null, typeof(T));
		}

		// one whole frame, written at once; with a session key the 6 header bytes are ciphered, as the client deciphers them
		private byte[] Frame(PacketOpcode opcode, object message, PacketCrypt crypt)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(new byte[6]);
			model_.Serialize(ms, message);
			byte[] frame = ms.ToArray();
			BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(frame, 0, 4), frame.Length);
			BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(frame, 4, 2), (ushort)opcode);
			if (crypt != null) crypt.Encrypt(frame, 0, 6);
			return frame;
		}
	}
}
