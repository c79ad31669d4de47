/*
 * Supplies line objects from linePool. Only when the pool gives back null does it create one from
 * linePrefab and hand it to cacheNew.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{

	public BGMusic bgMusic;

	public PoolGameObject linePool;

	public GameObject linePrefab;

	private int numNoteGen;
	private int numNotePass;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void generateLine ()
	{
		if (numNoteGen - numNotePass < 10) {
			
		}
	}

	private GameObject getLineObj ()
	{
		GameObject lineObj = linePool.getInCache ();
		if (lineObj == null) {
			lineObj = Instantiate (linePrefab);
			linePool.cacheNew (lineObj);
		}

		return lineObj;
	}
}
