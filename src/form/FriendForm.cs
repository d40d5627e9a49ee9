namespace form
{
	// The friend service's form (exchange with other players' parks). The service is not part of this build,
	// so no FriendForm is ever made; SubForm only checks whether one is open.
	public class FriendForm
	{
	}
}
