/*
 * Abstract base for wall pieces attached to boxes. initBox injects the controller and pool, and
 * subclasses supply setInfo and playPianoPress. appearBox raises the piece to pos.y over 1.5 s.
 * disappearBox sinks it to -10 over 2 s and then returns it to the pool.
 */
using UnityEngine;
using DG.Tweening;
public abstract class BoxWall : MonoBehaviour {

    public const float TIME_ACTION = 0.25f;
    protected const float DEF_POS_Y = 2f;

    public const float TIME_APPEAR = 1.5f;
    public const float TIME_DISAPPEAR = 2f;
    public const float DISABLE_POS_Y = -10f;
    protected GameController gameController;
    protected PoolGameObject pool;
    public Vector3 pos;
    public int direction;
    public BoxWall wallSub;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void initBox(GameController gameController, PoolGameObject pool)
    {
        this.gameController = gameController;
        this.pool = pool;
    }

    public abstract void setInfo(int direction, BoxBase target);
    public abstract void playPianoPress();

    public virtual void appearBox()
    {
        transform.DOKill();
        transform.DOLocalMoveY(pos.y, TIME_APPEAR);
    }

    public virtual void disappearBox()
    {
        // Killing current tweens keeps an appear tween from fighting the sink.
        transform.DOKill();
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalMoveY(DISABLE_POS_Y, TIME_DISAPPEAR)).AppendCallback(backToCache);
    }

    public void backToCache()
    {
        pool.backToCache(this.gameObject);
    }
}
