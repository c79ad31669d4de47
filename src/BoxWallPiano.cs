using UnityEngine;
using DG.Tweening;

/// <summary>
/// The white key of the piano laid along the track. It lies beside its box, on the side the ball
/// turns to at the box's end, so a turn taken too early runs into it.
/// </summary>
public class BoxWallPiano : BoxWall {

	// How far the key reaches away from the track.
	public const float DEPTH = 3f;
	// Space left between the key and the side of its box, so the ball running on the box never
	// touches the key.
	public const float GAP = 0.05f;
	public const float HEIGHT = 0.5f;
	// How far a press sinks the key.
	public const float PRESS_DEPTH = 0.2f;

	/// <summary>
	/// Direction 0 (box running +z): the key is on the box's -x side. Direction 1 (box running
	/// -x): the key is on the box's +z side. It is as long as the box, its top level with the box
	/// top, and rises from DISABLE_POS_Y to pos.
	/// </summary>
	public override void setInfo (int direction, BoxBase target) {
		this.direction = direction;
		wallSub = null;
		Vector3 boxPos = target.transform.localPosition;
		Vector3 boxScale = target.transform.localScale;
		if (direction == GameController.DIRECTION_UP) {
			transform.localScale = new Vector3(DEPTH, HEIGHT, boxScale.z);
			pos = new Vector3(boxPos.x - boxScale.x / 2f - GAP - DEPTH / 2f, DEF_POS_Y, boxPos.z);
		} else {
			transform.localScale = new Vector3(boxScale.x, HEIGHT, DEPTH);
			pos = new Vector3(boxPos.x, DEF_POS_Y, boxPos.z + boxScale.z / 2f + GAP + DEPTH / 2f);
		}
		transform.localRotation = Quaternion.identity;
		transform.localPosition = new Vector3(pos.x, DISABLE_POS_Y, pos.z);
		appearBox();
	}

	/// <summary>
	/// Tilts the key along its length by angle degrees, about its centre. The axis lies across the
	/// key, so the key keeps its distance from the track.
	/// </summary>
	public void setAngle (float angle) {
		if (direction == GameController.DIRECTION_UP) {
			transform.localRotation = Quaternion.Euler(new Vector3(angle, 0f, 0f));
		} else {
			transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
		}
	}

	/// <summary>
	/// The key sinks a little and comes back up within TIME_ACTION.
	/// </summary>
	public override void playPianoPress () {
		press(this);
	}

	/// <summary>
	/// Sinks a key (white or black) by PRESS_DEPTH below its pos and brings it back within
	/// TIME_ACTION.
	/// </summary>
	public static void press (BoxWall key) {
		key.transform.DOKill();
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(key.transform.DOLocalMoveY(key.pos.y - PRESS_DEPTH, TIME_ACTION / 2f)).Append(key.transform.DOLocalMoveY(key.pos.y, TIME_ACTION / 2f));
	}
}
