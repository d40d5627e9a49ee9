namespace form
{
	// フレンド(このビルドにはない)
	public class FriendForm
	{
	}
}
