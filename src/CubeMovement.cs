/*
 * Drives the player's cube along the box path. Each running frame, Actor moves forward at
 * boxSpeed, a mouse click toggles the heading between up and left, one trail object is moved, and
 * the camera is updated. Touching a Box records it, stamps it with the music time and schedules an
 * automatic turn. Leaving a Box starts its removal and counts it for scoring. Hitting Planes or
 * BoxWalls, or falling below y -10, ends the game. An obstacle marks the cube dead and throws out
 * three spheres. reset and revival reposition the cube with running off, so start must be called
 * to move again.
 */
using UnityEngine;

public class CubeMovement : MonoBehaviour
{


    /// <summary>
    /// A gap of 0 accepts every click.
    /// </summary>
    private const float TIME_TOUCH = 0.0f;
    private const int MAX_ACTOR_FOLLOW = 100;
    public GameController gameController;
    public CameraController camController;
    public GameObject Actor;
    public GameObject ActorFollow;
    public bool onGround = true;
    private Vector3 pos;
    public float distFromGround = 0.6f;
    public Material mat;
    public Color color;

    public bool turn = false;
    private GameObject[] collection;
    private bool matchange = false;
    public Material matToChange;
    private Renderer _renderer;
    public bool isAlive = true;
    private bool isPaused = false;
    private int count = 0;
    private Vector3 offset;
    private int loopCount = 1;
    private bool isRunning = false;
    private float lastTimeTouch;
    private int currentDir = -1;
    private int dir = -1;
    private CircularArray<GameObject> actorFollows;
    public BoxBase lastBoxBase;
    private float timeRunning;
    private bool isPlayListSound;
    private float firstOffsetTime = -1;
    /// <summary>
    /// The large value keeps the automatic turn from firing before the first Box contact sets a
    /// real time.
    /// </summary>
    private float nextTimePlayListSound = 100000000;
    void Start()
    {
        _renderer = Actor.GetComponent<MeshRenderer>();
        actorFollows = new CircularArray<GameObject>(MAX_ACTOR_FOLLOW);
        GetComponent<Rigidbody>().useGravity = false;
        mat.color = color;
        // All 100 trail objects are created once, parked at -999 and given the shared material.
        for (int i = 0; i < MAX_ACTOR_FOLLOW; i ++)
        {
            GameObject model = Object.Instantiate(ActorFollow, gameController.worldGame.transform);
            model.transform.localPosition = new Vector3(-999, -999, -999);
            model.GetComponent<MeshRenderer>().material = mat;
            model.name = "actorFollow_" + (i + 1);
            actorFollows[i] = model;
        }
    }

    private void Update()
    {
        if (matchange)
        {
            // Each frame the renderer's material blends 1% toward matToChange.
            _renderer.material.Lerp(mat, matToChange, 0.01f);
            mat = _renderer.material;
        }

        if(GameConfig.DEBUG && Input.GetKeyDown(KeyCode.A))
        {
            isRunning = !isRunning;
        }
        if (gameController.isPlaying() && isRunning && isAlive && !isPaused)
        {
            count++;
            // onGround is set true just before the test, so the trail and click handling run every
            // running frame.
            onGround = true;
            // pos is taken before the move, so the trail object and any obstacle spheres use the
            // start-of-frame position.
            pos = Actor.transform.position;

            // Translate uses Actor's local forward, which handleTouched rotates.
            Actor.transform.Translate(Vector3.forward * gameController.boxSpeed * Time.deltaTime);
            if(onGround)
            {
                generateActorFollow();
                if (Input.GetMouseButtonDown(0))
                {
                    if (Time.timeSinceLevelLoad - lastTimeTouch >= TIME_TOUCH)
                    {
                        handleTouched();
                        lastTimeTouch = Time.timeSinceLevelLoad;
                    }
                }
            }
            camController.UpdateCam();
            timeRunning += Time.deltaTime;
            // Fires at most once per Box contact. With AUTO_PLAY, it turns only when the heading
            // differs from the box's direction.
            if (timeRunning >= nextTimePlayListSound && !isPlayListSound)
            {
                isPlayListSound = true;
                if (GameConfig.AUTO_PLAY && currentDir != dir)
                {
                    handleTouched();
                }

            }

            if (this.transform.position.y < -10)          // fall out
            {
                gameController.gameOver();
            }
        }
    }

    void generateActorFollow()
    {
        // One follower is moved to the pre-move position, then the array head is shifted with
        // SetHead(-1), which ties the -1 index to the current head.
        GameObject model = actorFollows[-1];
        model.transform.position = pos;
        actorFollows.SetHead(-1);
    }

    void handleTouched()
    {
        // UP turns to LEFT with -90 degrees yaw. Any other heading, including RIGHT or the initial
        // -1, turns to UP.
        if(currentDir == GameController.DIRECTION_UP)
        {
            currentDir = GameController.DIRECTION_LEFT;
            Actor.transform.eulerAngles = new Vector3(0f, -90f, 0f);
        } else
        {
            currentDir = GameController.DIRECTION_UP;
            Actor.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    public bool isGrounded()
    {
        return Physics.Raycast(Actor.transform.position, Vector3.down, distFromGround);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!gameController.isPlaying())
        {
            return;
        }
        if (collision.gameObject.tag == "obstacle")
        {
            isAlive = false;
            GameObject ob1 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            GameObject ob2 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            GameObject ob3 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            ob1.transform.position = pos;
            ob2.transform.position = pos;
            ob3.transform.position = pos;
            ob1.AddComponent<Rigidbody>().velocity = Random.onUnitSphere * 50;
            ob2.AddComponent<Rigidbody>().velocity = Random.onUnitSphere * 50;
            ob3.AddComponent<Rigidbody>().velocity = Random.onUnitSphere * 100;
            ob1.GetComponent<MeshRenderer>().material = mat;
            ob2.GetComponent<MeshRenderer>().material = mat;
            ob3.GetComponent<MeshRenderer>().material = mat;
            ob1.tag = "pawn";
            ob2.tag = "pawn";
            ob3.tag = "pawn";

        }
        else if (collision.gameObject.tag == "Box")
        {
            // reset
            BoxBase boxBase = collision.gameObject.GetComponent<BoxBase>();
            dir = boxBase.direction;
            // Example: size 6, minSize 2 and boxSpeed 4 give min(6, 1) / 4 = 0.25 s, so the
            // automatic turn comes 0.25 s after landing.
            float timeOfBox = Mathf.Min(boxBase.size, gameController.minSize/2) / gameController.boxSpeed;
            isPlayListSound = false;
            nextTimePlayListSound = timeRunning + timeOfBox;
            // end reset
            this.lastBoxBase = boxBase;
            this.lastBoxBase.startTime = gameController.currentTimeMusic;
            gameController.updateStar(boxBase);
            handleTriggerBox(boxBase);
        }
        else if(collision.gameObject.tag == "Planes" || collision.gameObject.tag == "BoxWalls")
        {
            gameController.gameOver();
        }
        
    }
    void OnCollisionExit(Collision collision)
    {
        if (!gameController.isPlaying())
        {
            return;
        }
        if (collision != null)
        {
            if (collision.gameObject.tag == "Box")
            {
                BoxBase boxBase = collision.gameObject.GetComponent<BoxBase>();
                // Starts the box's removal countdown in BoxBase.Update.
                boxBase.isRemoving = true;
                // update score
                gameController.countBoxPass(boxBase);
                gameController.updateBoxPassSize(boxBase);
            }
        }

    }

    private void handleTriggerBox(BoxBase boxBase)
    {
        if (lastBoxBase == null)
        {
            return;
        }
        boxBase.playPianoPress();
    }


    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "turn")
        {
            turn = true;
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "turn")
        {
            turn = false;
        }

    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "matchange")
        {
            matchange = true;
        }
    }

    public void updateColor(Color color)
    {
        this.color = color;
        mat.color = color;
    }

    /// <summary>
    /// Puts the cube at (0, 2.5, 0), stops its rigidbody, turns gravity off and parks the trail.
    /// Passing false keeps lastBoxBase so revival can use it.
    /// </summary>
    public void reset(bool resetAll = true)
    {
        count = 0;
        dir = -1;
        currentDir = GameController.DIRECTION_UP;
        timeRunning = 0;
        isRunning = false;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        this.transform.localPosition = new Vector3(0f, 2f + 0.5f, 0f);
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        if(actorFollows!=null)
        {
            for (int i = 0; i < actorFollows.GetSize(); i++)
            {
                actorFollows[i].transform.localPosition = new Vector3(-999, -999, -999);
            }
        }
        if (resetAll)
        {
            this.lastBoxBase = null;

        }
        camController.ResetCam();
    }

    /// <summary>
    /// Puts the cube back on lastBoxBase at the side where it is entered. For an up box at z 10 of
    /// length 6 with an actor depth of 1, the cube goes to z = 10 - 3 + 0.5 = 7.5. For a left box,
    /// it goes at the box's +x edge.
    /// </summary>
    public void revival()
    {
        reset(false);
        if(lastBoxBase != null)
        {
            transform.localRotation = Quaternion.Euler(Vector3.zero);
            dir = lastBoxBase.direction;
            if (dir == GameController.DIRECTION_UP)
            {
                currentDir = GameController.DIRECTION_UP;
                //reset actor
                Actor.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                this.transform.localPosition = new Vector3(lastBoxBase.transform.localPosition.x, 2f + 0.5f, lastBoxBase.transform.localPosition.z - lastBoxBase.transform.localScale.z / 2 + Actor.transform.localScale.z / 2);
            }
            else if (dir == GameController.DIRECTION_LEFT)
            {
                currentDir = GameController.DIRECTION_LEFT;
                //reset actor
                Actor.transform.eulerAngles = new Vector3(0f, -90f, 0f);
                this.transform.localPosition = new Vector3(lastBoxBase.transform.localPosition.x + lastBoxBase.transform.localScale.x / 2 - Actor.transform.localScale.x / 2, 2f + 0.5f, lastBoxBase.transform.localPosition.z);
            }
            else
            {
                currentDir = GameController.DIRECTION_RIGHT;
                //reset actor
                Actor.transform.eulerAngles = new Vector3(0f, 90f, 0f);
            }
        }
        camController.ResetCam();
    }

    /// <summary>
    /// Enables gravity and running; reset and revival leave both off.
    /// </summary>
    public void start()
    {
        GetComponent<Rigidbody>().useGravity = true;
        isRunning = true;
    }

}
