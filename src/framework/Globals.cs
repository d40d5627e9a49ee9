// 共有の状態
public class Globals
{
	// ゲームサーバーとの接続
	public MGSNetManager MGSNetManager;

	// 次の機会に再起動する
	public bool Is_NextFlagRestart;
}
