// Set by the game's sign-in, and counts failures across scene reloads.
public static class GameVars {

	public static bool isLoggedIn = false;
	public static int timesFailed = 0;

}
