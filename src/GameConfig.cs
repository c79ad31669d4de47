using UnityEngine;

/// <summary>
/// Static settings of the game: debug switches, the track sizes by progress and mode, the colors
/// of the interface and the outside addresses.
/// </summary>
public class GameConfig {

	public static bool DEBUG = false;
	public static bool AUTO_PLAY = false;

	// Progress percentages within a round, ascending. Walls are laid only below the last entry,
	// so it stays under 100.
	public static int[] PERCENT_MAP = { 0, 30, 60, 90 };

	// Track length kept generated ahead of the passed boxes, one per PERCENT_MAP entry. At the
	// default speed of 5, 30 units are six seconds of play.
	public static float[] NEXT_BOX_GEN_SIZE_BY_PERCENT = { 25f, 30f, 35f, 40f };

	// Box width by [mode index 0..2 (easy, normal, hard), PERCENT_MAP index]. The track narrows
	// as a round goes on, and harder modes are narrower.
	public static float[,] MAP_SIZE_BY_PERCENT = {
		{ 2.5f, 2.3f, 2.1f, 1.9f },
		{ 2.2f, 2.0f, 1.8f, 1.6f },
		{ 1.9f, 1.7f, 1.5f, 1.2f }
	};

	// One per mode: a box shorter than this keeps the direction of the box before it.
	public static float[] SIZE_CHANGE_DIR_BY_DIFICULT = { 1.5f, 1.2f, 1f };

	public static Color mainColor = new Color(0.16f, 0.67f, 0.96f, 1f);
	public static Color mainColor1 = new Color(0.98f, 0.42f, 0.55f, 1f);
	public static Color mainColor2 = new Color(1f, 0.78f, 0.25f, 1f);
	public static Color mainColor3 = new Color(0.45f, 0.85f, 0.45f, 1f);
	public static Color buttonColor = new Color(0.2f, 0.6f, 0.9f, 1f);
	public static Color brighterColor = new Color(0.55f, 0.85f, 1f, 1f);
	public static Color darkerColor = new Color(0.08f, 0.3f, 0.5f, 1f);
	public static Color disableColor = new Color(0.6f, 0.6f, 0.6f, 1f);

	public const string GAME_URL = "https://example.com/game";
	public const string DEV_URL = "https://example.com/developer";
}
