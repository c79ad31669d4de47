/*
 * Moves the camera in x and z to follow the character; its height is never changed by UpdateCam.
 * Start records the camera's offset from the character and computes DIS_X_OFFSET. CubeMovement
 * calls UpdateCam each running frame. ResetCam tweens the camera back to the character plus that
 * offset and clears the tracking state.
 */
using UnityEngine;
using DG.Tweening;
public class CameraController : MonoBehaviour {
    public Vector3 camOffset;
    public Vector3 camOffset2D;
    public Transform character;

    private readonly Vector3 SCALE_2D = new Vector3(1, 0, 1);

    Vector3 lastDeltaX = Vector3.zero;
    Vector3 lastDeltaMiniX = Vector3.zero;
    Vector3 lastCharPos = Vector3.zero;
    /// <summary>
    /// Start sets this to half the visible width minus 1. Example: orthographicSize 5 and
    /// aspect 1.6 give 8 - 1 = 7. It is static, so each Start computes it afresh.
    /// </summary>
    static float DIS_X_OFFSET = 1f;
    static float DIS_Y_OFFSET;
    static float FOLLOW = 0.05f;

    // Use this for initialization
    void Start ()
    {
        camOffset = this.transform.localPosition - character.localPosition;
        camOffset2D = camOffset;
        // camOffset2D keeps the x and z of the offset and drops y.
        camOffset2D.Set(camOffset.x, 0, camOffset.z);
        DIS_X_OFFSET = (Camera.main.orthographicSize * Camera.main.aspect) - 1f;

        Vector3 camOffset2D_Ro= Quaternion.AngleAxis(-45, Vector3.up) * camOffset2D;
        Vector3 charOffset2D_Ro = character.localPosition - this.transform.localPosition;
        charOffset2D_Ro.Scale(SCALE_2D);
        charOffset2D_Ro = Quaternion.AngleAxis(-45, Vector3.up) * charOffset2D_Ro;
        lastCharPos = character.localPosition;
        Debug.Log("Cam offset 2D " + camOffset2D);
        Debug.Log("Cam offset 2D rotate" + camOffset2D_Ro);
        Debug.Log("Char offset 2D rotate" + charOffset2D_Ro);
        Debug.Log("DIS X OFFSET " + DIS_X_OFFSET);
    }

    public void UpdateCam()
    {

        // check distan from char -> line (cam->forward)
        Vector3 intersection = new Vector3();
        Vector3 charPos = character.localPosition;
        Vector3 camPos = this.transform.localPosition;
        camPos.Scale(SCALE_2D);
        charPos.Scale(SCALE_2D);
        Debug.DrawLine(camPos, camPos + this.transform.forward * 20, Color.blue);
        // Gives the distance from the flattened character to a 20-unit segment along the camera's
        // forward direction. The nearest point on the segment is written to intersection.
        float disToLine = AppUtil.FindDistanceToSegment(charPos, camPos, camPos + this.transform.forward * 20, out intersection);
        Debug.DrawLine(charPos, intersection, Color.green);

        // delta offet cam - char
        float deltaX = (character.localPosition - lastCharPos).x;
        float deltaZ = (character.localPosition - lastCharPos).z;
        lastCharPos = character.localPosition;

        // Below the threshold, the camera moves by half of the character's step. Moving up by 1 or
        // left by 1 both give offsetX -0.5 and offsetZ +0.5.
        float offsetX = -deltaX > deltaZ ? deltaX / 2 : -deltaZ / 2;
        float offsetZ = deltaZ > -deltaX ? deltaZ / 2 : -deltaX / 2;
        Vector3 deltaNew = Vector3.zero;
        Vector3 deltaChange = Vector3.zero;
        // Past the threshold, DIS_Y_OFFSET latches the first camera-to-intersection distance. The
        // forward correction is then scaled by (distance / latched - 1), which is 0 on that frame.
        // With a latch of 10 and a distance of 12, the factor is 0.2 and the move is 2.4.
        if (disToLine >= DIS_X_OFFSET)
        {          
            deltaChange = (intersection - camPos);
            if (DIS_Y_OFFSET <= 0)
            {
                DIS_Y_OFFSET = deltaChange.magnitude;
            }
            deltaChange = deltaChange * (deltaChange.magnitude / DIS_Y_OFFSET - 1);
            deltaNew = charPos - intersection;

            // add with last X delta, and get delta of mini x
            deltaNew = deltaNew + lastDeltaMiniX - lastDeltaX;
            offsetX = deltaNew.x + deltaChange.x;
            offsetZ = deltaNew.z + deltaChange.z;
        }

        // last delta
        lastDeltaX = charPos - intersection;
        lastDeltaMiniX = deltaNew;

        // change cam
        this.transform.localPosition = new Vector3(this.transform.localPosition.x + offsetX, this.transform.localPosition.y, this.transform.localPosition.z + offsetZ);
    }

    public void ResetCam()
    {
        // A zero camOffset, as before Start sets it, skips the reset.
        if(camOffset.Equals(Vector3.zero))
        {
            return;
        }
        this.transform.DOLocalMove(character.localPosition + camOffset, 0.5f);


        // reset value  
        lastDeltaX = Vector3.zero;
        lastDeltaMiniX = Vector3.zero;
        lastCharPos = character.localPosition;
        // Clearing the latch makes the next out-of-range frame measure it again.
        DIS_Y_OFFSET = 0;
    }
}
