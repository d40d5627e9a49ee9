// Opcodes of the game-server protocol: the u16 after the u32 length in every frame.
public enum PacketOpcode : ushort
{
	C2GS_LOGIN_GAME_SERVER_REQ = 0x0001,
	C2GS_RECONNECT_REQ = 0x0002,
}
