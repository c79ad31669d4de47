/*
 * Holds note and segment data and the pooled path box the player rides on. MusicNoteData carries
 * one note's timing, volume and playback flags. SegmentData groups notes with integer time bounds
 * and a speed. A BoxBase gets its controller and pool from setInfo. initBox then sizes it, places
 * it flush against the previous box and tweens it up from below. Once isRemoving is set from
 * outside, Update counts play time and returns the box and its walls to the pool after timeRemove.
 * getListSound and getListSoundExtra hand out each due note once by flipping isPlayed.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MusicNoteData
{
    public float startTime;
    public int id;
    public int vol;
    public float noteLength;

    /// <summary>
    /// The note is due once the time passed to getListSound reaches this value.
    /// </summary>
    public float offsetTime;
	public float sizeY;
    public bool isGenerate;
    /// <summary>
    /// Set by getListSound, so a note is returned only once until reset clears the flag.
    /// </summary>
    public bool isPlayed;
    public bool isExtra;

	public MusicNoteData(){}

    /// <summary>
    /// This constructor leaves offsetTime and sizeY at 0, so the note counts as due at any
    /// non-negative play time.
    /// </summary>
    public MusicNoteData(int id, int vol, float time_start, float length)
    {
        this.id = id;
        this.vol = vol;
        this.startTime = time_start;
        this.noteLength = length;
        this.isPlayed = false;
        this.isGenerate = false;
    }
    public MusicNoteData(int id, int vol, float time_start, float length, float offset_time)
    {
        this.id = id;
        this.vol = vol;
        this.startTime = time_start;
        this.noteLength = length;
        this.offsetTime = offset_time;
        this.isPlayed = false;
        this.isGenerate = false;
    }
    public MusicNoteData(int id, int vol, float time_start, float length, float offset_time, float size_y)
    {
        this.id = id;
        this.vol = vol;
        this.startTime = time_start;
        this.noteLength = length;
        this.offsetTime = offset_time;
		this.sizeY = size_y;
        this.isPlayed = false;
        this.isGenerate = false;
    }

    public void setExtraNoteFlag(bool isExtra)
    {
        this.isExtra = isExtra;
    }

    /// <summary>
    /// Only the two flags are cleared, which lets the same note objects be replayed.
    /// </summary>
    public void reset()
    {
        this.isPlayed = false;
        this.isGenerate = false;
        
    }

    public void log()
    {
		Debug.Log("note :: " + id + " - startTime :: " + startTime + " - noteLength :: " + noteLength + " - vol :: " + vol + " - sizeY :: " + sizeY);
    }

}

public class SegmentData
{
    public int startTime;
    public int endTime;
    public int offsetTime;
    public float speed;
    public ArrayList listNotes;

    public SegmentData()
    {
    }
    public SegmentData(int startTime, int endTime, int offsetTime, float speed, ArrayList listNotes)
    {
        this.startTime = startTime;
        this.endTime = endTime;
        this.offsetTime = offsetTime;
        this.speed = speed;
        this.listNotes = listNotes;
    }
}

public class BoxBase : MonoBehaviour
{

    /// <summary>
    /// Y is the height a box rises to in initBox. TIME_REMOVE is the minimum number of seconds from
    /// the start of removal to pooling.
    /// </summary>
    public const float Y = 2f;
    public const float TIME_REMOVE = 4f;
    public ArrayList listNotes;
    public ArrayList listExtraNotes;
    public int boxID;

	public bool isTouched = false;
	/// <summary>
	/// Set by CubeMovement when the player leaves the box; it starts the countdown in Update.
	/// </summary>
	public bool isRemoving = false;
    public int lengthNote = 0;

    public float startTime;
    public float size;
    public int direction;

    public BoxCollider boxCollider;
    public BoxBase nextBox;
    public Color color;

    private GameController gameController;
    private PoolGameObject pool;

    private float timeRemoving;
    private float timePlaying;
    private float timeRemove;

    public ArrayList boxWalls = new ArrayList();

    // Use this for initialization
    void Start()
    {
        this.gameObject.GetComponent<MeshRenderer>().material.color = this.color;
    }

    // Update is called once per frame
    void Update()
    {
		// The timer advances only while the controller reports playing, so a pause freezes the
		// countdown.
		if (gameController.isPlaying() && isRemoving)
		{
            timeRemoving += Time.deltaTime;
            // Example: initBox with time 6 pools the box 6 s after removal starts; time 2 is
            // raised to the 4 s minimum.
            if(timeRemoving >= timeRemove)
            {
                endMoving();
            }
        }
    }

	public ArrayList getListSound(float timePlaying)
    {
        ArrayList listAdd = new ArrayList();
        // The whole list is scanned on each call, so any unplayed note whose offsetTime has been
        // reached is returned whatever its position in the list.
        foreach (MusicNoteData note in listNotes)
        {
            if (!note.isPlayed && note.offsetTime <= timePlaying)
            {
                note.isPlayed = true;
                listAdd.Add(note);
            }
        }
        return listAdd;
    }

    public ArrayList getListSoundExtra(float timePlaying)
    {
        ArrayList listAdd = new ArrayList();
        // Same rule as getListSound, applied to the extra notes.
        foreach (MusicNoteData note in listExtraNotes)
        {
            if (!note.isPlayed && note.offsetTime <= timePlaying)
            {
                note.isPlayed = true;
                listAdd.Add(note);
            }
        }
        return listAdd;
    }

	/// <summary>
	/// Adds this box's size to distanceToNextConner, then follows nextBox links through boxes with
	/// the same direction, adding each one's size. It returns the first box with a different
	/// direction, or the last box if the chain ends. Example: A(up, 3) to B(up, 2) to C(left) adds
	/// 5 and returns C. The distance only grows here, so the caller must clear it first.
	/// </summary>
	public BoxBase getNextBoxChangeDirection()
    {
        
		gameController.distanceToNextConner += this.size;
        if (nextBox == null)
        {
            return this;
        }
        if (this.direction != nextBox.direction)
        {
            return nextBox;
        }
        return nextBox.getNextBoxChangeDirection();
    }

    public string getInfoText()
    {
        return "id " + boxID + " dir " + direction + " time " + timePlaying + " size " + size + " start TIme " + startTime;
	}

    public void setInfo(GameController gameController, PoolGameObject pool)
    {
        this.gameController = gameController;
        this.pool = pool;
    }

    public void initBox(int id, ArrayList listNotes, ArrayList listExtraNotes, float size, float time, int direction, BoxBase lastBox)
    {
        boxID = id;
        this.size = size;
        this.direction = direction;

        // Clears the removal and play timers left over from the box's previous pooled use.
        resetInfo();
        // The long side runs along z for up boxes and along x otherwise. The cross width is
        // minSize and the thickness is 0.5.
        if (direction == GameController.DIRECTION_UP)
        {
            transform.localScale = new Vector3(gameController.minSize, 0.5f, size);
        }
        else
        {
            transform.localScale = new Vector3(size, 0.5f, gameController.minSize);
        }
        float posX = 0f, posZ = 0f;
        if (lastBox != null)
        {
            // Each box is placed flush against lastBox. Up after up: x is kept and z = last.z +
            // last half length + own half length, so a last box at z 5 of length 4 and a new box
            // of length 6 give z 10. After a turn, one edge is aligned with lastBox and the box
            // sits just past its side.
            if (direction == GameController.DIRECTION_UP)
            {
                if (lastBox.direction == GameController.DIRECTION_UP)
                {
                    posX = lastBox.transform.localPosition.x;
                    posZ = lastBox.transform.localPosition.z + lastBox.transform.localScale.z / 2f + transform.localScale.z / 2f;
                } else  if (lastBox.direction == GameController.DIRECTION_LEFT)
                {
                    posX = lastBox.transform.localPosition.x - lastBox.transform.localScale.x / 2f - transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z - lastBox.transform.localScale.z / 2f + transform.localScale.z / 2f;
                } else
                {
                    posX = lastBox.transform.localPosition.x + lastBox.transform.localScale.x / 2f + transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z - lastBox.transform.localScale.z / 2f + transform.localScale.z / 2f;
                }
            } else if (direction == GameController.DIRECTION_LEFT)
            {
                if (lastBox.direction == GameController.DIRECTION_UP)
                {
                    // Left after up: the right edges line up and the box starts beyond the far z
                    // end of the up box, since left runs toward negative x.
                    posX = lastBox.transform.localPosition.x + lastBox.transform.localScale.x / 2f - transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z + lastBox.transform.localScale.z / 2f + transform.localScale.z / 2f;
                }
                else if (lastBox.direction == GameController.DIRECTION_LEFT)
                {
                    posX = lastBox.transform.localPosition.x - lastBox.transform.localScale.x / 2f - transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z;
                }
            } else
            {
                if (lastBox.direction == GameController.DIRECTION_UP)
                {
                    posX = lastBox.transform.localPosition.x - lastBox.transform.localScale.x / 2f + transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z + lastBox.transform.localScale.z / 2f + transform.localScale.z / 2f;
                }
                else if (lastBox.direction == GameController.DIRECTION_RIGHT)
                {
                    posX = lastBox.transform.localPosition.x + lastBox.transform.localScale.x / 2f + transform.localScale.x / 2f;
                    posZ = lastBox.transform.localPosition.z;
                }
            }
        } else
        {
            // For the first box, the rear edge sits at z = -0.3 because its centre is half its
            // length forward from there.
            posX = 0;
            posZ = transform.localScale.z / 2f - 0.3f;
        }
        // The box starts at y = -10 and rises to Y over 1.5 s. DOKill first stops any tween still
        // running from a previous use of this pooled object.
        transform.localPosition = new Vector3(posX, -10, posZ);
        transform.DOKill();
        transform.DOLocalMoveY(Y, 1.5f);
        timeRemove = Mathf.Max(TIME_REMOVE, time);
    }

    public void setScaleBox(float scaleY, int numNote)
    {
    }

    public void addBoxWall(BoxWall boxWall)
    {
        boxWalls.Add(boxWall);
    }

    public void playPianoPress()
    {
        foreach (BoxWall boxWall in boxWalls)
        {
            boxWall.playPianoPress();
        }
    }


	public void endMoving()
	{
        // The walls go back to the pool with the box, and the list is cleared so a reused box
        // starts with no walls.
        pool.backToCache(gameObject);
        foreach (BoxWall boxWall in boxWalls)
        {
            boxWall.backToCache();
        }
        boxWalls.Clear();
        resetInfo();
    }

    public void resetInfo()
    {
        isRemoving = false;
        isTouched = false;
        timeRemoving = 0;
        timePlaying = 0;
    }
}
