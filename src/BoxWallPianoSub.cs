using UnityEngine;

/// <summary>
/// The black key: it sits on the start end of a white key, shorter, narrower and standing higher,
/// on the white key's far side from the track.
/// </summary>
public class BoxWallPianoSub : BoxWall {

	public const float LENGTH_RATIO = 0.6f;
	public const float DEPTH_RATIO = 0.6f;
	// How much higher than the white key it stands.
	public const float RAISE = 0.25f;

	/// <summary>
	/// The black key is placed from its white key with setInfo(piano); this only keeps the
	/// direction.
	/// </summary>
	public override void setInfo (int direction, BoxBase target) {
		this.direction = direction;
	}

	/// <summary>
	/// Places this key on the piano's start end (low z for direction 0, +x for direction 1),
	/// flush with its outer edge, tilted with it, and starts it rising with it. Must run after
	/// the piano's setInfo and setAngle.
	/// </summary>
	public void setInfo (BoxWallPiano piano) {
		this.direction = piano.direction;
		piano.wallSub = this;
		Vector3 pianoScale = piano.transform.localScale;
		Vector3 offset;
		if (direction == GameController.DIRECTION_UP) {
			float length = pianoScale.z * LENGTH_RATIO;
			float depth = pianoScale.x * DEPTH_RATIO;
			transform.localScale = new Vector3(depth, pianoScale.y, length);
			offset = new Vector3(-(pianoScale.x - depth) / 2f, RAISE, -(pianoScale.z - length) / 2f);
		} else {
			float length = pianoScale.x * LENGTH_RATIO;
			float depth = pianoScale.z * DEPTH_RATIO;
			transform.localScale = new Vector3(length, pianoScale.y, depth);
			offset = new Vector3((pianoScale.x - length) / 2f, RAISE, (pianoScale.z - depth) / 2f);
		}
		// The piano is tilted about an axis across its length, so the offset turned with it keeps
		// the black key's distance from the track.
		Quaternion rotation = piano.transform.localRotation;
		transform.localRotation = rotation;
		pos = piano.pos + rotation * offset;
		transform.localPosition = new Vector3(pos.x, DISABLE_POS_Y, pos.z);
		appearBox();
	}

	/// <summary>
	/// The key sinks a little and comes back up within TIME_ACTION.
	/// </summary>
	public override void playPianoPress () {
		BoxWallPiano.press(this);
	}
}
