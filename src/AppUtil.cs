using UnityEngine;

/// <summary>
/// Small helpers: geometry for the camera and screenshots.
/// </summary>
public class AppUtil {

	/// <summary>
	/// Returns the distance from point to the segment a-b, and in closest the point of the
	/// segment nearest to it. A segment of zero length gives the distance to a.
	/// </summary>
	public static float FindDistanceToSegment (Vector3 point, Vector3 a, Vector3 b, out Vector3 closest) {
		Vector3 ab = b - a;
		Vector3 ap = point - a;
		float lengthSqr = ab.x * ab.x + ab.y * ab.y + ab.z * ab.z;
		if (lengthSqr == 0f) {
			closest = a;
			return ap.magnitude;
		}
		// t is where the point falls along the segment: 0 at a, 1 at b, clamped to the segment.
		float t = (ap.x * ab.x + ap.y * ab.y + ap.z * ab.z) / lengthSqr;
		if (t < 0f) {
			t = 0f;
		} else if (t > 1f) {
			t = 1f;
		}
		closest = a + ab * t;
		return (point - closest).magnitude;
	}

	/// <summary>
	/// Saves a screenshot under a random file name.
	/// </summary>
	public static void RandomCapture () {
		string fileName = "Screenshot_" + Random.Range(0, 1000000) + ".png";
		ScreenCapture.CaptureScreenshot(fileName);
	}
}
