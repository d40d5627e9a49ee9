using System.Collections.Generic;

// Game-wide state shared through Singleton<Globals>.
public class Globals
{
	public NetWait MGSNetManager = new NetWait();

	// set when the connection is beyond repair: the game restarts at the next chance
	public bool Is_NextFlagRestart;
}

// The network-wait indicator: shown while any reason (an opcode, or 4096 for the connection) is pending.
public class NetWait
{
	private HashSet<int> reasons_ = new HashSet<int>();

	public void ShowNetWait(int reason) { reasons_.Add(reason); }
	public void HideNetWait(int reason) { reasons_.Remove(reason); }
	public bool IsShowing() { return reasons_.Count > 0; }
}
