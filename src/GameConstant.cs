/// <summary>
/// Values shared by the game's scenes; they are static, so they outlive a scene load.
/// </summary>
public static class GameConstant
{
	// Level time in seconds of the first level; each later level has less (see VehicleUI).
	public static int default_time = 200;
	public static int levelNo = 1;
	public static int numberOfLevel = 20;

	public static bool winner;
	public static bool wl1;
	public static bool wl2;
	public static bool wl3;
	public static bool wl4;
	public static bool gameFinish;
	// 2 won, 3 timed out.
	public static int finishType;
	// 1 forward, -1 reverse.
	public static int moveDic = 1;
}
