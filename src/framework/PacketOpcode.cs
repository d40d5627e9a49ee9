// ゲームサーバーのプロトコル番号
public enum PacketOpcode : ushort
{
	C2GS_LOGIN_GAME_SERVER_REQ = 0x0001,
	C2GS_RECONNECT_REQ = 0x0002,
}
