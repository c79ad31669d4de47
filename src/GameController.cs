/*
 * Builds and runs a note-driven track level: every frame while preparing or playing it lays boxes
 * ahead of the player, each sized from the next note length, and while playing it also advances a
 * music clock and plays due notes through pooled AudioSources. Boxes, piano walls, sub walls and
 * labels are drawn from PoolGameObject pools, and each new box is chained to the previous one
 * through lastBox.nextBox. Generation counters (numBoxGen, sizeBoxGen) are compared against pass
 * counters (numBoxPass, sizeBoxPass) fed back through countBoxPass and updateBoxPassSize. Rounds
 * wrap every levelData.numNote boxes on both sides: generation raises nextBoxSpeed and resets the
 * note list, and passing that box adopts it as boxSpeed and rewinds the music clock. replay (also
 * reached from initGame) clears pools and counters and returns to PREPARING, and startGame moves
 * to PLAYING.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Type codes; getBoxWall serves only BOX_WALL_PIANO and BOX_WALL_PIANO_SUB and returns null
    /// for any other value.
    /// </summary>
    public static int BOX_SQUARE = 1;
    public static int BOX_WALL_PIANO = 2;
    public static int BOX_WALL_PIANO_SUB = 3;
    public static int BOX_BALL_ADDED = 4;
    public static int BOX_DIAMOND = 5;

    /// <summary>
    /// Note IDs in this inclusive range map to ListNotesAudio[id - 21], so covering all of 21..108
    /// takes 88 clips.
    /// </summary>
    public static int START_INDEX_NOTE = 21;
    public static int END_INDEX_NOTE = 108;

    /// <summary>
    /// _playSound returns early for the negated value, so a note whose id is -999 makes no sound.
    /// </summary>
    public static int BOX_SQUARE_BONUS = 999;

    /// <summary>
    /// getHardModeIndex subtracts one, turning these modes into rows 0..2 of the GameConfig
    /// difficulty tables.
    /// </summary>
    public const int GAME_MODE_EASY = 1;
    public const int GAME_MODE_NORMAL = 2;
    public const int GAME_MODE_HARD = 3;

    public const int SCORE_NOTE_SINGLE = 1;
    public const int SCORE_NOTE_BONUS = 2;

    public enum GAME_STATE
    {
        INITING,
        PREPARING,
        PLAYING,
        PAUSE,
        GAME_OVER,
        PRE_GAME_OVER
    }

    #region INIT VALUE

    public const int NUMBER_NOTE_BONUS = 50;


    /// <summary>
    /// Values for the state argument; _playPreGame picks the round or bonus banner from them.
    /// </summary>
    public const int NEXT_ROUND_STATE = 1;
    public const int NEXT_BONUS_TIME = 2;
    /// <summary>
    /// resetSpeed puts both speeds here, and playRoundNotice divides by it for the multiplier, e.g.
    /// boxSpeed 7.5 shows "Speed x1.5".
    /// </summary>
    public const float DEFAULT_BOX_SPEED = 5f;
    public const float DEFAULT_BOX_SIZE = 3f;
    public const int NOTE_SOUND_FAIL_ID = 21;
    /// <summary>
    /// getBoxDirection produces only UP and LEFT, alternating between them.
    /// </summary>
    public const int DIRECTION_UP = 0;
    public const int DIRECTION_LEFT = 1;
    public const int DIRECTION_RIGHT = 2;
    public const float MIN_SIZE = 2f;
    public const float RATIO_SIZE = 1f;
    /// <summary>
    /// Also used as a small vertical lift when the star marker is placed above a box.
    /// </summary>
    public const float TIME_CHECK_GEN_BOX = 0.1f;

    #endregion

    /// <summary>
    /// Set in Awake, giving other scripts a static handle to this controller; a later Awake on
    /// another instance replaces it.
    /// </summary>
    public static GameController THIS;

    public ArrayList balls;
    public GameObject worldGame;
    public GameObject worldCanvas;
    public GameObject boxsContainer;
    public GameObject boxSquarePrefab;
    public GameObject boxSquareWallPrefab;
    public GameObject boxSquareWallSubPrefab;
    public GameObject boxNumTxtPrefab;
    public Material[] boxMats;

    public BoxBase boxSelectedFail;

    public AudioClip[] ListNotesAudio;
    public AudioClip Instrument1;
    public AudioClip Instrument2;
    public AudioClip Instrument3;
    /// <summary>
    /// Volume read by _playSound at the moment a sound starts; playSound(int, float) raises it
    /// briefly to 0.8.
    /// </summary>
    private float CurrentVol;
    /// <summary>
    /// Semitone offset in the Instrument1 pitch formula used for note IDs outside the sampled
    /// range.
    /// </summary>
    public int Inst1Offset = -9;
    public float Vol1 = 0.5f;
    public int Inst2Offset = -12;
    public float Vol2 = 0.5f;
    public int Inst3Offset = -21;
    public float Vol3 = 0.5f;
    public int TransposeOffset = 0;

    public float boxMoveUp = 0;

    public GAME_STATE gameState = GAME_STATE.PREPARING;

    public int score;
    public int currentStar;

    public float pianoAngle;

    public int numBoxGen;
    /// <summary>
    /// Incremented by countBoxInScreen and zeroed by _resetBox.
    /// </summary>
    int numBoxInScreen;
    public int numBoxPass;

    /// <summary>
    /// Total size of boxes generated versus passed; their difference is the lead length
    /// generateLine compares against its threshold.
    /// </summary>
    float sizeBoxGen;
    float sizeBoxPass;

    public int maxRound = 3;
    /// <summary>
    /// Starts at 1 and rises in startNextRound and whenever countBoxPass hits a round boundary.
    /// </summary>
    int currentRound = 1;
    /// <summary>
    /// nextBoxSpeed scales new box sizes and gains 0.5 at each generation-side round wrap; boxSpeed
    /// catches up to it only when the player passes that wrap box.
    /// </summary>
    public float boxSpeed;
    public float nextBoxSpeed;
    float gameSpeed = 1f;
    /// <summary>
    /// lastBoxSizeTotal sums sizes of consecutive boxes in the same direction and drops to 0 on a
    /// turn.
    /// </summary>
    int lastBoxDirection;
    float lastBoxSizeTotal;
    /// <summary>
    /// Per-side wall counts that hasNotePianoSub reads modulo 7.
    /// </summary>
    int numBoxLeft;
    int numBoxRight;

    public float minSize = MIN_SIZE;
    public float maxSize = MIN_SIZE;

    bool isNoteMoving;

    float timeStartGame;
    int currentMode = GAME_MODE_NORMAL;

    /// <summary>
    /// Percent marks for labels: getProgressSegment labels the box at floor(numNote * mark / 100);
    /// with numNote 80 the 10% label lands on box 8 and 110% on box 88, past the first round.
    /// </summary>
    int[] progress = { 10,20,30,40,50,60,70,80,90,100,110,120,130,140,150,160,170,180,190,200,210,220,230,240,250,260,270,280,290,300,310,320,330,340,350,360,370,380,390,400,410,420,430,440,450,460,470,480,490,500,510,520,530,540,550,560,570,580,590,600 };

    /// <summary>
    /// getInCache yields null when nothing is cached, and callers then instantiate a prefab and
    /// register it with cacheNew.
    /// </summary>
    public PoolGameObject boxSquarePool = new PoolGameObject();
    public PoolGameObject boxSquareWallPool = new PoolGameObject();
    public PoolGameObject boxSquareWallSubPool = new PoolGameObject();
    public PoolGameObject boxNumPool = new PoolGameObject();

    public float timeOffset = 0.6f; // allow touch before note line upto 0.6x
    /// <summary>
    /// _playPreGame counts down from this value minus one, so 4 gives a 3-second countdown.
    /// </summary>
    public int timeWaitBeforStart = 4;

    /// <summary>
    /// Seconds of music advanced by scaled deltaTime while playing; zeroed at a pass-side round
    /// wrap and rewound by revival.
    /// </summary>
    public float currentTimeMusic;
    public float distanceToNextConner;

    /// <summary>
    /// Column into GameConfig's per-percent tables; generateBox sets it to the last PERCENT_MAP
    /// entry not above the current round progress.
    /// </summary>
    private int indexProressPercentMap = 0;

    public CubeMovement playerController;
    public MusicController musicController;
    public TimeCountDown startTimeCountDown;
    public Text numRoundText;

    public GameObject numStar1;
    public GameObject numStar2;
    public GameObject numStar3;

    public GameObject buttonStart;

    public GameObject effectSnow;
    public GameObject effectBubble;
    public GameObject effectStar;

    public HoveringText textScoreAdd;

    public SpriteRenderer imageBackground;
    public Sprite[] spriteBackgrounds;

    public BoxBase lastBox;
    public CameraController cameraController;

    private PoolGameObject soundsPool;

    void Awake()
    {
        // Awake runs before any Start, so THIS is already set when other objects start.
        THIS = this;
    }

    // Use this for initialization
    void Start()
    {
        soundsPool = new PoolGameObject();
        CurrentVol = Vol1;
        if (GameStatic.ins != null)
        {
            initGame(GameStatic.ins.currentSongID);
        }
        else
        {
            initGame("despacito");
        }
        currentMode = GameStatic.getLastGameMode();
    }

    /// <summary>
    /// Time.timeScale is global, so this also scales deltaTime in playMusic and every
    /// WaitForSeconds; returns false and changes nothing for non-positive or unchanged speeds.
    /// </summary>
    public bool changeGameSpeed(float speed)
    {
        if (gameSpeed != speed && speed > 0)
        {
            Time.timeScale = speed;
            gameSpeed = speed;
            return true;
        }
        return false;
    }

    /// <summary>
    /// boxSpeed rises by one here while nextBoxSpeed, which sizes new boxes, stays as it is; all
    /// pooled objects return and counters restart before play resumes.
    /// </summary>
    public void startNextRound()
    {
        currentRound++;
        boxSpeed += 1;
        _resetBox(false);
        startGame(NEXT_ROUND_STATE);
    }

    public void startBonusTime()
    {
        _resetBox(false);
        startGame(NEXT_BONUS_TIME);
    }

    /// <summary>
    /// Reuses a cached sound object or creates one with an AudioSource; the name suffix is the
    /// pool's in-use count right after caching.
    /// </summary>
    private GameObject getSound()
    {
        GameObject sound = soundsPool.getInCache();
        if (sound == null)
        {
            sound = new GameObject();
            sound.AddComponent<AudioSource>();
            sound.GetComponent<AudioSource>().clip = Instrument1;
            soundsPool.cacheNew(sound);
            sound.name = "Sound" + soundsPool.listInUse.Count;
        }
        return sound;
    }

    // Update is called once per frame
    void Update()
    {
        // Generation also runs while PREPARING so the track is laid out before play starts;
        // playMusic itself only advances when PLAYING.
        if (isPreparing() || isPlaying())
        {
            generateLine();
            playMusic();
        }
    }

    private void playMusic()
    {
        if (isPlaying())
        {
            currentTimeMusic += Time.deltaTime;
            // getNextNotes returns the notes due by the current music time, or null; each note
            // plays with its own isExtra flag.
            ArrayList list = musicController.getNextNotes(currentTimeMusic);
            if (list != null)
            {
                foreach (MusicNoteData note in list)
                {
                    playSound(note, note.isExtra);
                }
            }
        }
    }

    /// <summary>
    /// Unlike playMusic, every note here uses the one isExtra value passed in.
    /// </summary>
    public void playListSound(ArrayList listNote, bool isExtra = false)
    {
        foreach (MusicNoteData note in listNote)
        {
            playSound(note, isExtra);
        }
    }

    /**
     * use for box result
     * notes is exe base on seconds (example: 5 -> 5s)
     */
    public void playListSoundDelay(ArrayList listNote)
    {
        foreach (MusicNoteData noteData in listNote)
        {
            // Delay is startTime scaled by ratioSize, e.g. startTime 2 with ratioSize 0.5 plays
            // after 1 s; each foreach iteration has its own noteData, so each closure plays its
            // own note.
            StartCoroutine(StartCoroutineFunction.playFunctionAfterTime(noteData.startTime * musicController.levelData.ratioSize, () =>
            {
                playSound(noteData, true);
            }));
        }
    }

    public void playSound(int id, float length)
    {
        // _playSound reads CurrentVol before returning, so restoring Vol1 right after leaves later
        // sounds at the normal volume.
        CurrentVol = 0.8f;
        _playSound(id, length);
        CurrentVol = Vol1;
    }

    void playSound(MusicNoteData note, bool isExtra = false)
    {
        _playSound(note.id, note.noteLength, isExtra);
    }

    /// <summary>
    /// IDs 21..108 use their sampled clip at pitch 1, e.g. 60 plays ListNotesAudio[39]; other IDs
    /// shift Instrument1 by semitones, pitch = 2^((id - 45 - Inst1Offset) / 12), so id 0 with
    /// offset -9 gives 2^-3 = 0.125.
    /// </summary>
    void _playSound(int id, float length, bool isExtra = false)
    {
        if (id == -BOX_SQUARE_BONUS)
        {
            return;
        }
        GameObject sound = getSound();

        // A reused source can still be running from its last use, so it is stopped before the clip
        // is swapped.
        if (sound.GetComponent<AudioSource>().isPlaying)
        {
            sound.GetComponent<AudioSource>().Stop();
        }
        if (id >= START_INDEX_NOTE && id <= END_INDEX_NOTE)
        {
            sound.GetComponent<AudioSource>().pitch = 1;
            sound.GetComponent<AudioSource>().clip = ListNotesAudio[id - START_INDEX_NOTE];
        }
        else
        {
            Debug.LogWarning("PLAY UNWANT NOTE ID " + id);
            sound.GetComponent<AudioSource>().clip = Instrument1;
            sound.GetComponent<AudioSource>().pitch = Mathf.Pow(2f, (id - 45 - Inst1Offset) / 12f);
        }

        // Extra notes play 0.2 quieter, e.g. 0.3 when CurrentVol is 0.5.
        sound.GetComponent<AudioSource>().volume = isExtra ? (CurrentVol - 0.2f) : CurrentVol;
        sound.GetComponent<AudioSource>().Play();
        StartCoroutine(backSoundToCache(sound, length));
    }

    /// <summary>
    /// length is in milliseconds; after it elapses the source fades to zero over 0.3 s and then
    /// returns to the pool. The fade leaves volume at 0, which _playSound overwrites before the
    /// next Play. Tagging the tween with this lets OnDestroy kill pending fades.
    /// </summary>
    IEnumerator backSoundToCache(GameObject soundObj, float length)
    {
        AudioSource sound = soundObj.GetComponent<AudioSource>();
        yield return new WaitForSeconds(length / 1000f);
        sound.DOFade(0, 0.3f).SetId(this).OnComplete(() =>
        {
            soundsPool.backToCache(soundObj);
        });
    }

    /// <summary>
    /// maxSize is the size of the level's longest note at the current nextBoxSpeed, floored at 12;
    /// e.g. speed 5, maxLength 2, ratioSize 1 gives 10, raised to 12, and pianoAngle is then
    /// derived from it.
    /// </summary>
    public void initSize()
    {
        minSize = MIN_SIZE;
        maxSize = getSize(musicController.levelData.maxLength);
        if (maxSize < 3*4)
        {
            maxSize = 3*4;
        }
        pianoAngle = calculateAngle(maxSize);
    }

    /// <summary>
    /// distance = 12 * tan(-6°) ≈ -1.26, so s = 12 gives exactly -6° and s = 24 about -3°; longer
    /// spans give shallower wall angles.
    /// </summary>
    float calculateAngle(float s)
    {
        float distance = 12 * Mathf.Tan(-6f * Mathf.Deg2Rad);
        return Mathf.Atan(distance / s) * Mathf.Rad2Deg;
    }

    void generateLine()
    {
        // At most one box is made per frame, and only while fewer than 6 generated boxes are
        // unpassed or the unpassed length is below the threshold for the current progress column.
        if (numBoxGen - numBoxPass < 6 || sizeBoxGen - sizeBoxPass < GameConfig.NEXT_BOX_GEN_SIZE_BY_PERCENT[indexProressPercentMap])
        {
            //count progress
            float lengthNote = musicController.getNextNotesLength();

            // A non-positive length means no further note is available, and nothing is generated
            // this frame.
            if (lengthNote > 0)
            {
                BoxBase baseBox = generateBox(null,null, lengthNote);

                // Walls are added only while progress within the current round is below the last
                // PERCENT_MAP entry; past that, boxes come without walls.
                if (getCurrentProgress100() < GameConfig.PERCENT_MAP[GameConfig.PERCENT_MAP.Length - 1])
                {
                    BoxWall boxWall = generateBoxWall(baseBox);
                    // A box whose generation count equals a star threshold gets the star marker.
                    if (numBoxGen == musicController.levelData.numberNoteStar1 ||
                        numBoxGen == musicController.levelData.numberNoteStar2 ||
                        numBoxGen == musicController.levelData.numberNoteStar3
                    )
                    {
                        // Boxes thinner than 1 along z carry the star on their wall instead of on
                        // the box.
                        if (baseBox.transform.localScale.z < 1f)
                        {
                            generateStarProgress(boxWall);
                        }
                        else
                        {
                            generateStarProgress(baseBox);
                        }
                    }
                }
                else
                {
                    if (numBoxGen == musicController.levelData.numberNoteStar1 ||
                        numBoxGen == musicController.levelData.numberNoteStar2 ||
                        numBoxGen == musicController.levelData.numberNoteStar3
                    )
                    {
                        generateStarProgress(baseBox);
                    }
                }

                // getProgressSegment returns -1 when this box sits on no percent mark, so no label
                // is moved.
                int progess = getProgressSegment();
                if (progess > 0)
                {
                    generateTextProgress(baseBox, progess);
                }
            }
        }
    }

    BoxBase generateBox(ArrayList listNote, ArrayList listExtraNote, float lengthNote)
    {
        // Incremented first, so box IDs start at 1 and equal the generation count.
        numBoxGen++;
        GameObject box = getBox();
        box.GetComponent<MeshRenderer>().material = boxMats[0];
        BoxBase baseBox = box.GetComponent<BoxBase>();
        float size = getSize(lengthNote);
        int progressBoxByPercent = getCurrentProgress100();
        // Finds the last PERCENT_MAP entry not above the current progress, e.g. a map {0, 30, 60}
        // at 45% gives index 1; if the first entry already exceeds progress, the index keeps its
        // previous value.
        for (int i = 0; i < GameConfig.PERCENT_MAP.Length; i++)
        {
            if (GameConfig.PERCENT_MAP[i] > progressBoxByPercent)
            {
                break;
            }
            indexProressPercentMap = i;
        }

        minSize = GameConfig.MAP_SIZE_BY_PERCENT[getHardModeIndex(), indexProressPercentMap];

        // Boxes shorter than the difficulty threshold keep the last direction; longer ones go
        // through getBoxDirection and may turn.
        int dir = (size < GameConfig.SIZE_CHANGE_DIR_BY_DIFICULT[getHardModeIndex()]) ? lastBoxDirection : getBoxDirection(numBoxGen);
        if (dir != lastBoxDirection)
        {
            lastBoxSizeTotal = 0f;
        }
        else
        {
            lastBoxSizeTotal += size;
        }
        // The new box receives lastBox as its predecessor before lastBox is moved to it.
        baseBox.initBox(numBoxGen, listNote, listExtraNote, size, lengthNote,dir, lastBox);
        lastBoxDirection = dir;

        box.name = "Line_" + numBoxGen;

        sizeBoxGen += size;

        // Generation-side round wrap at every numNote-th box, e.g. 80 and 160 when numNote is 80;
        // numNote must be nonzero here and in the other progress and pass calculations.
        if (numBoxGen % musicController.levelData.numNote == 0)
        {
            nextBoxSpeed += 0.5f;
            musicController.resetListNotes();
            indexProressPercentMap = 0;
            // Recomputed after nextBoxSpeed rises so maxSize and pianoAngle match the faster
            // speed.
            initSize();
        }

        if (lastBox != null)
        {
            lastBox.nextBox = baseBox;
        }
        lastBox = baseBox;
        return baseBox;
    }

    /// <summary>
    /// The first box goes UP, any box after a LEFT goes UP, and otherwise the next is LEFT.
    /// </summary>
    int getBoxDirection(int numBoxGen)
    {
        if (numBoxGen == 1 || lastBoxDirection == DIRECTION_LEFT)
        {
            return DIRECTION_UP;
        }
        return DIRECTION_LEFT;
    }

    /// <summary>
    /// Size is speed times note length times the level ratio, e.g. 5 × 0.4 × 1 = 2.
    /// </summary>
    float getSize(float length)
    {
        return nextBoxSpeed*length*musicController.levelData.ratioSize;
    }

    GameObject getBox()
    {
        GameObject box = boxSquarePool.getInCache();
        if (box == null)
        {
            box = Instantiate(boxSquarePrefab);
            box.transform.SetParent(boxsContainer.transform);
            boxSquarePool.cacheNew(box);
            box.GetComponent<BoxBase>().setInfo(this, boxSquarePool);
        }
        return box;
    }

    BoxWall generateBoxWall(BoxBase target)
    {
        // UP boxes add to numBoxRight and LEFT boxes to numBoxLeft; any other direction gets no
        // wall and returns null.
        if (target.direction == DIRECTION_UP)
        {
            //generate right wall
            numBoxRight++;

            GameObject box = getBoxWall(BOX_WALL_PIANO);
            BoxWallPiano wallPiano = box.GetComponent<BoxWallPiano>();
            box.name = "WallLeft_" + numBoxGen;
            target.addBoxWall(wallPiano);
            wallPiano.setInfo(target.direction, target);
            wallPiano.setAngle(pianoAngle);
            // The side counter is raised before this check, so the first wall on a side has count
            // 1 and gets no sub wall.
            if (hasNotePianoSub(DIRECTION_UP))
            {
                box = getBoxWall(BOX_WALL_PIANO_SUB);
                BoxWallPianoSub wallPianoSub = box.GetComponent<BoxWallPianoSub>();
                wallPianoSub.setInfo(wallPiano);
                target.addBoxWall(wallPianoSub);
            }
            return wallPiano;
        }
        else if (target.direction == DIRECTION_LEFT)
        {
            //generate left wall
            numBoxLeft++;
            GameObject box = getBoxWall(BOX_WALL_PIANO);
            box.name = "WallRight_" + numBoxGen;
            BoxWallPiano wallPiano = box.GetComponent<BoxWallPiano>();
            target.addBoxWall(wallPiano);
            wallPiano.setInfo(target.direction, target);
            wallPiano.setAngle(pianoAngle);
            if (hasNotePianoSub(DIRECTION_LEFT))
            {
                box = getBoxWall(BOX_WALL_PIANO_SUB);
                BoxWallPianoSub wallPianoSub = box.GetComponent<BoxWallPianoSub>();
                wallPianoSub.setInfo(wallPiano);
                target.addBoxWall(wallPianoSub);
            }
            return wallPiano;
        }
        return null;
    }

    GameObject getBoxWall(int boxType)
    {
        if (boxType == BOX_WALL_PIANO)
        {
            GameObject box = boxSquareWallPool.getInCache();
            if (box == null)
            {
                box = Instantiate(boxSquareWallPrefab);
                box.transform.SetParent(boxsContainer.transform);
                boxSquareWallPool.cacheNew(box);
                box.GetComponent<BoxWallPiano>().initBox(this, boxSquareWallPool);
            }
            return box;
        }
        else if (boxType == BOX_WALL_PIANO_SUB)
        {
            GameObject box = boxSquareWallSubPool.getInCache();
            if (box == null)
            {
                box = Instantiate(boxSquareWallSubPrefab);
                box.transform.SetParent(boxsContainer.transform);
                boxSquareWallSubPool.cacheNew(box);
                box.GetComponent<BoxWallPianoSub>().initBox(this, boxSquareWallSubPool);
            }
            return box;
        }
        return null;
    }


    /**
     * return progress block, if no process current block return -1
     */
    int getProgressSegment()
    {
        for (int i = 0; i < progress.Length; i++)
        {
            if (numBoxGen == Mathf.FloorToInt(musicController.levelData.numNote * progress[i]/100))
            {
                return progress[i];
            }
        }
        return -1;
    }

    /// <summary>
    /// Pass-based and not wrapped per round, e.g. 120 passed of numNote 80 gives 150; gameOver
    /// reports this value.
    /// </summary>
    int getCurrentProgress()
    {
        return Mathf.FloorToInt(numBoxPass * 100 / musicController.levelData.numNote);
    }

    /// <summary>
    /// Generation-based and wrapped per round, e.g. box 100 of numNote 80 gives 125, reduced to 25.
    /// </summary>
    int getCurrentProgress100()
    {
        int result = Mathf.FloorToInt(numBoxGen * 100 / musicController.levelData.numNote);
        return result % 100;
    }

    /// <summary>
    /// Walls whose side count is 1 or 4 modulo 7 get no sub wall, e.g. counts 1, 4, 8 and 11;
    /// counts 2, 3, 5, 6 and 7 do.
    /// </summary>
    bool hasNotePianoSub(int direction)
    {
        if (direction == DIRECTION_UP)
        {
            int m7 = numBoxRight % 7;
            if (m7 == 1 || m7 == 4)
            {
                return false;
            }
            return true;
        }
        else if (direction == DIRECTION_LEFT)
        {
            int m7 = numBoxLeft % 7;
            if (m7 == 1 || m7 == 4)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    //Called by camera to count number generater 
    public void countBoxInScreen()
    {
        numBoxInScreen++;
    }

    /**
     * count number box pass
     * reset sound
     */
    public void countBoxPass(BoxBase boxBase)
    {
        // Takes the passed box's ID rather than incrementing, so the count jumps to the latest box
        // reached.
        numBoxPass = boxBase.boxID;

        // Pass-side round wrap at the same box multiples as the generation-side wrap, applying the
        // speed chosen when that box was generated.
        if (numBoxPass % musicController.levelData.numNote == 0)
        {
            //next round  
            currentTimeMusic = 0f;
            boxSpeed = nextBoxSpeed;
            musicController.resetListNotesPlay();
            currentRound++;
            playRoundNotice(currentRound);
        }
    }

    public void updateBoxPassSize(BoxBase boxBase)
    {
        sizeBoxPass += boxBase.size;
    }

    public void updateStar(BoxBase boxBase)
    {
        // The star count only rises; starImg is shown when a new level is reached.
        int star = getGameStarByNotePass(boxBase.boxID);
        if (star > currentStar)
        {
            currentStar = star;
            starImg.SetActive(true);
        }
    }

    public bool isPreparing()
    {
        return gameState.Equals(GAME_STATE.PREPARING);
    }

    public bool isPlaying()
    {
        return gameState.Equals(GAME_STATE.PLAYING);
    }

    public void showPreGameOver(Vector2 mousePos2D)
    {

    }

    /**
     * Call when BaseNote is over!
     */
    public void showPreGameOverByNoteOver(GameObject boxObj, bool isLongNote)
    {
    }

    public void gameOver()
    {
        gameState = GAME_STATE.GAME_OVER;
        GameStatic.ins.getMainUI().showGameOver(musicController.levelData.songName, getCurrentProgress(), currentStar, musicController.levelData.songID, boxSpeed, currentMode);
    }

    public void replay()
    {
        // Speed is reset before _resetBox and initSize so the first round's sizes use the default
        // speed.
        resetSpeed();
        _resetBox(true);

        currentStar = 0;
        score = 0;
        currentRound = 1;
        numBoxLeft = 0;
        numBoxRight = 0;

        indexProressPercentMap = 0;
        textProgress.text = string.Empty;

        playerController.reset(true);

        // Setting PREPARING lets Update begin laying out the new track at once.
        gameState = GAME_STATE.PREPARING;

        lastBox = null;

        lastBoxDirection = DIRECTION_UP;

        starImg.SetActive(false);

        initSize();
        GameStatic.countNumberTimePlayGame();

        if (GameStatic.ins != null)
        {
            GameStatic.ins.numberRevival = 0;
            GameStatic.ins.getMainUI().prepareStartGame();
        }
    }

    public void resetSpeed()
    {
        boxSpeed = DEFAULT_BOX_SPEED;
        nextBoxSpeed = DEFAULT_BOX_SPEED;
    }

    /// <summary>
    /// Rewinds the music clock and note list to the start of the player's last box and treats that
    /// box as passed; GameStatic.ins must exist.
    /// </summary>
    public void revival()
    {
        GameStatic.ins.numberRevival++;
        if (playerController.lastBoxBase != null)
        {
            currentTimeMusic = playerController.lastBoxBase.startTime;
            musicController.resetListNotesPlayAfterTime(currentTimeMusic);
            numBoxPass = playerController.lastBoxBase.boxID;
        }
        playerController.revival();
        GameStatic.ins.getMainUI().prepareStartGame();
    }

    public void selectMode(int mode)
    {
        // Stored before replay so difficulty table lookups use the new mode's row.
        currentMode = mode;
        if (mode == GAME_MODE_EASY)
        {
        }
        else if (mode == GAME_MODE_NORMAL)
        {

        }
        replay();
    }

    int getHardModeIndex()
    {
        return currentMode - 1;
    }

    void _resetBox(bool isDestroy = false)
    {
        // Destroying frees every pooled object; otherwise in-use boxes are reset and all objects
        // return to their pools for reuse.
        if (isDestroy)
        {
            boxSquareWallSubPool.destroyAll();
            boxSquarePool.destroyAll();
            boxSquareWallPool.destroyAll();
            boxNumPool.destroyAll();
        }
        else
        {
            boxSquareWallSubPool.deleteAllCurrent();
            foreach (GameObject box in boxSquarePool.listInUse)
            {
                BoxBase baseBox = box.GetComponent<BoxBase>();
                baseBox.resetInfo();
            }
            boxSquarePool.deleteAllCurrent();
            boxSquareWallPool.deleteAllCurrent();
            boxNumPool.deleteAllCurrent();
        }

        // Counters below are zeroed so generation restarts from box 1 with no lead.
        musicController.resetData();

        // The boxes are back in their pools, so the next box starts the track anew.
        lastBox = null;
        currentTimeMusic = 0;
        numBoxGen = 0;
        numBoxPass = 0;
        numBoxInScreen = 0;

        sizeBoxGen = 0;
        sizeBoxPass = 0;
    }

    public void initGame(string songID)
    {
        // The new controller must be assigned before replay, which reads its level data in
        // _resetBox and initSize.
        musicController = new MusicController(songID, this);
        gameState = GAME_STATE.INITING;
        currentMode = GameStatic.getLastGameMode();
        replay();
    }

    public void loadOldGame()
    {
    }

    public void updateScore(int score)
    {
        this.score = score;
        GameStatic.ins.getMainUI().updateScore(score,true);
    }

    public Text textProgress;
    public GameObject starObj;
    public GameObject starImg;
    public GameObject starImgOff;
    public Transform bottom1Transform;
    public Transform topTransform;

    public void generateTextProgress(BoxBase target, int progress)
    {
        if (target.direction == DIRECTION_UP)
        {
            // UP boxes turn the label an extra 90° about z; it sits 2.3 units up at the box's
            // centre.
            textProgress.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 90f));
            textProgress.transform.localPosition = new Vector3(target.transform.localPosition.x, 2.3f, target.transform.localPosition.z);
        }
        else
        {
            textProgress.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
            textProgress.transform.localPosition = new Vector3(target.transform.localPosition.x, 2.3f, target.transform.localPosition.z);
        }
        textProgress.text = progress + "%";
    }

    public void generateTextProgress(BoxWall target, int progress)
    {
        if (target.direction == DIRECTION_UP)
        {
            textProgress.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 90f));
            // The wall overload moves the label from the wall's centre to 2 units in from its end
            // along its long axis.
            textProgress.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x/2 - RATIO_SIZE * 2, 2.3f, target.transform.localPosition.z);
        }
        else
        {
            textProgress.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
            textProgress.transform.localPosition = new Vector3(target.transform.localPosition.x, 2.3f, target.transform.localPosition.z - target.transform.localScale.z / 2 + RATIO_SIZE * 2);
        }
        textProgress.text = progress + "%";
    }

    public void generateStarProgress(BoxBase target)
    {
        if (target.direction == DIRECTION_UP)
        {
            // The star sits 2.1 units above the box top and 2 units in from one end along the
            // box's axis; starImg is hidden until updateStar reaches that star.
            starObj.transform.localPosition = new Vector3(target.transform.localPosition.x, 2f + target.transform.localScale.y / 2 + TIME_CHECK_GEN_BOX, target.transform.localPosition.z - target.transform.localScale.z / 2 + RATIO_SIZE * 2);
        }
        else
        {
            starObj.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x / 2 - RATIO_SIZE * 2, 2f + target.transform.localScale.y / 2 + TIME_CHECK_GEN_BOX, target.transform.localPosition.z);
        }
        starImg.SetActive(false);
    }

    public void generateStarProgress(BoxWall target)
    {
        if (target.direction == DIRECTION_UP)
        {
            // Walls longer than 4 along their axis put the star near one end; shorter ones centre
            // it, lifted 0.01 above the wall top from pos.y.
            if (target.transform.localScale.z > 4f)
            {
                starObj.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x / 2 - RATIO_SIZE, target.pos.y + target.transform.localScale.y / 2 + 0.01f, target.transform.localPosition.z - target.transform.localScale.z / 2 + RATIO_SIZE * 2);
            }
            else
            {
                starObj.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x / 2 - RATIO_SIZE, target.pos.y + target.transform.localScale.y / 2 + 0.01f, target.transform.localPosition.z);
            }
        }
        else
        {
            if (target.transform.localScale.x > 4f)
            {
                starObj.transform.localPosition = new Vector3(target.transform.localPosition.x + target.transform.localScale.x / 2 - RATIO_SIZE * 2, target.pos.y + target.transform.localScale.y / 2 + 0.01f, target.transform.localPosition.z - target.transform.localScale.z / 2 + RATIO_SIZE);
            }
            else
            {
                starObj.transform.localPosition = new Vector3(target.transform.localPosition.x, target.pos.y + target.transform.localScale.y / 2 + 0.01f, target.transform.localPosition.z - target.transform.localScale.z / 2 + RATIO_SIZE);
            }
        }
        starImg.SetActive(false);
    }

    public void startGame(int state = 0)
    {
        gameState = GAME_STATE.PLAYING;
        // Stamped so getTimeNow measures from here.
        timeStartGame = Time.timeSinceLevelLoad;
        playerController.start();
        playRoundNotice(currentRound);
    }

    public bool isTriggerExitBottom1(BoxBase boxBase)
    {
        return false;
    }

    public bool isTriggerEnterBottom1(BoxBase boxBase)
    {
        return false;
    }

    public bool isTriggerEnterTop(BoxBase boxBase)
    {
        return false;
    }

    IEnumerator _playPreGame(int state)
    {
        yield return new WaitForEndOfFrame();
        startTimeCountDown.gameObject.SetActive(true);
        // Counts down timeWaitBeforStart - 1 seconds, replaces the number with "Start" at zero,
        // and when done hides the overlay one second later through startDisableTimeCountDown.
        startTimeCountDown.StartRun(timeWaitBeforStart - 1, (bool done) =>
        {
            StartCoroutine(startDisableTimeCountDown(1));
        }, (int sec) =>
        {
            if (sec == 0)
            {
                startTimeCountDown.setUpdateTextFlag(false);
                startTimeCountDown.setText("Start");
            }
        });

        if (state == NEXT_ROUND_STATE)
        {
            numRoundText.gameObject.SetActive(true);
            buttonStart.SetActive(false);
            // Round numbers above maxRound are shown as endless.
            numRoundText.text = currentRound > maxRound ? "Endless" : "Round " + currentRound;
        }
        else if (state == NEXT_BONUS_TIME)
        {
            numRoundText.gameObject.SetActive(true);
            buttonStart.SetActive(false);
            numRoundText.text = "Bonus Time";
        }
    }

    private void playRoundNotice(int round)
    {
        numRoundText.text = "Round " + round + "\n\nSpeed x" + (boxSpeed / DEFAULT_BOX_SPEED);
        // Killing running tweens on the banner stops a new notice from competing with one still
        // moving; it slides in to y 650 over 0.35 s, holds 1.5 s, then leaves to y 1400.
        numRoundText.transform.DOKill();
        Sequence s = DOTween.Sequence();
        s.Append(numRoundText.transform.DOLocalMoveY(650, 350 / 1000f)).AppendInterval(1.5f).Append(numRoundText.transform.DOLocalMoveY(1400, 350 / 1000f));
    }

    private void updateEffectByStar(int star)
    {
        // Snow is on at every star count, bubbles from one star, and the star effect from two.
        if (star >= 2)
        {
            effectStar.SetActive(true);
            effectBubble.SetActive(true);
            effectSnow.SetActive(true);
        }
        else if (star == 1)
        {
            effectStar.SetActive(false);
            effectBubble.SetActive(true);
            effectSnow.SetActive(true);
        }
        else
        {
            effectStar.SetActive(false);
            effectBubble.SetActive(false);
            effectSnow.SetActive(true);
        }
    }

    /// <summary>
    /// Play state is only entered after the overlay is hidden.
    /// </summary>
    IEnumerator startDisableTimeCountDown(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        startTimeCountDown.gameObject.SetActive(false);
        numRoundText.gameObject.SetActive(false);
        numStar1.SetActive(false);
        numStar2.SetActive(false);
        numStar3.SetActive(false);
        gameState = GAME_STATE.PLAYING;
    }

    void OnDestroy()
    {
        // Kills tweens tagged with this without completing them, so their OnComplete pool returns
        // do not run.
        DOTween.Kill(this, false);
    }

    int getGameStarByNotePass(int numNote)
    {
        // Checked from the highest threshold down, e.g. thresholds 20, 40 and 60 give 2 stars for
        // box 45.
        if (numNote >= musicController.levelData.numberNoteStar3)
        {
            return 3;
        }
        if (numNote >= musicController.levelData.numberNoteStar2)
        {
            return 2;
        }
        if (numNote >= musicController.levelData.numberNoteStar1)
        {
            return 1;
        }
        return 0;
    }


    public float getTimeNow()
    {
        // timeSinceLevelLoad is scaled time, so changeGameSpeed also changes how fast this grows.
        return Time.timeSinceLevelLoad - timeStartGame;
    }
}
