// Stand-in for the kairo framework's Unity start-up pieces: Starter (creates the global scripts) and NotPermitException.
using System;

namespace kairo.unity.ui
{
	public static class Starter
	{
		// The framework's global script brings up the kairo service and lays out the surfaces; the game's SurfaceManager is the one it installs.
		public static void CreateGlobalScript()
		{
			global::system.KairoService.GetInstance().Init();
			global::surface.SurfaceManager.Setup();
		}
	}

	// Thrown by the framework when the app may not run (licence refused); Main shows DisplayMessage.
	public class NotPermitException : Exception
	{
		public string DisplayMessage;

		public NotPermitException(string message) : base(message)
		{
			DisplayMessage = message;
		}
	}
}
