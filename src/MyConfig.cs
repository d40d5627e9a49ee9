// Game-side build configuration.
public static class MyConfig
{
	// "PTW" event build: the debug menu shows only its first page
	public const bool PTW = false;
}
