// Game-wide state shared through Singleton<Globals>.
public class Globals
{
	// the game-server connection; set when its behaviour wakes up
	public MGSNetManager MGSNetManager;

	// set when the connection is beyond repair: the game restarts at the next chance
	public bool Is_NextFlagRestart;
}
