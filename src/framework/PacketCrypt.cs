using Cryptography;

// セッションキーのRC4(送受信で別のキーストリーム)
public class PacketCrypt
{
	private ARC4 encrypt_;
	private ARC4 decrypt_;

	public PacketCrypt(byte[] sessionKey)
	{
		encrypt_ = new ARC4(sessionKey);
		decrypt_ = new ARC4(sessionKey);
	}

	public void Encrypt(byte[] data, int start, int count) { encrypt_.Process(data, start, count); }
	public void Decrypt(byte[] data, int start, int count) { decrypt_.Process(data, start, count); }
}
