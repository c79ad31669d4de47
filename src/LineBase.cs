/*
 * Stores a line's notes, size and orientation. It stretches the object's scale along z when
 * vertical or along x otherwise, leaving the other two axes at 1.
 */
using UnityEngine;
using System.Collections;

public class LineBase : MonoBehaviour {

	public ArrayList listNote;

	public float size;

	public bool isVertical;

	public GameController gameController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setGameController (GameController gameController)
	{
		this.gameController = gameController;
	}

	public void setInfo (ArrayList listNote, float size, bool isVertical)
	{
		this.listNote = listNote;
		this.size = size;
		this.isVertical = isVertical;

		if (isVertical) {
			transform.localScale = new Vector3 (1, 1, size);
		} else {
			transform.localScale = new Vector3 (size, 1, 1);
		}
	}
}
