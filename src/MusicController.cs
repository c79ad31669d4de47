using UnityEngine;
using System.Collections;

/// <summary>
/// Walks a level's notes with two cursors: indexNotes over listNotes and indexNotesPlay over
/// listNotesPlay.
/// </summary>
public class MusicController
{

	public GameController gameController;

	public LevelData levelData;

	public int indexNotes;

	public int indexNotesPlay;

	public MusicController (string name, GameController gameController)
	{
		this.gameController = gameController;
		levelData = new LevelData (name);
		indexNotes = 0;
	}

	public void resetData ()
	{
		resetListNotes ();
		resetListNotesPlay ();
	}

	public void resetListNotes ()
	{
		indexNotes = 0;
	}

	public void resetListNotesPlay ()
	{
		indexNotesPlay = 0;
        foreach (ArrayList listNote in levelData.listNotesPlay) {
            foreach (MusicNoteData data in listNote) {
				data.reset ();
			}
		}
	}

	/// <summary>
	/// Rewinds indexNotesPlay so sequences starting at or after time can spawn again. Scans
	/// backward from the last spawned one; each sequence's first note decides its start time.
	/// </summary>
	public void resetListNotesPlayAfterTime (float time)
	{
		// When every sequence has spawned, indexNotesPlay equals Count and would be out of range, so
		// start from the last one.
		int index = indexNotesPlay == levelData.listNotesPlay.Count ? indexNotesPlay - 1 : indexNotesPlay;
		for (int i = index; i >= 0; i--) {
			ArrayList notes = (ArrayList)levelData.listNotesPlay [i];
			MusicNoteData data = (MusicNoteData)notes [0];
			if (data.startTime >= time) {
				data.isGenerate = false;

			} else {
				indexNotesPlay = i + 1;
				return;
			}
		}

		// Every sequence starts at or after time, so replay from the beginning.
		indexNotesPlay = 0;
	}

    /// <summary>
    /// listNotes holds each note's length as a float; it is handed on under "length".
    /// </summary>
    public Hashtable getNextNotes ()
	{
		if (indexNotes >= levelData.listNotes.Count) {
			indexNotes = 0;
		}

        Hashtable data = new Hashtable ();
        data ["length"] = levelData.listNotes [indexNotes];
		indexNotes++;

		return data;
	}

	public float getNextNotesLength ()
	{
		// Wraps to the start, so lengths repeat once the list runs out.
		if (indexNotes >= levelData.listNotes.Count) {
			indexNotes = 0;
		}

		float length = (float)levelData.listNotes [indexNotes];
		indexNotes++;

		return length;
	}

    /// <summary>
    /// Returns at most one sequence per call and only once its start time is reached; null means
    /// nothing is due yet.
    /// </summary>
    public ArrayList getNextNotes (float currentTime)
	{
		if (indexNotesPlay < levelData.listNotesPlay.Count) {
            ArrayList notePlays = (ArrayList)levelData.listNotesPlay [indexNotesPlay];
			MusicNoteData data = (MusicNoteData)notePlays [0];
			if (!data.isGenerate && currentTime >= data.startTime) {
				data.isGenerate = true;
				indexNotesPlay++;

				return notePlays;
			}
		}

		return null;
	}

    /// <summary>
    /// First non-extra note across all sequences, or null if every note is extra.
    /// </summary>
    public MusicNoteData getFirstNotePlay ()
    {
        for (int i = 0; i < levelData.listNotesPlay.Count; i ++)
        {
            ArrayList listSequenceNote = (ArrayList)levelData.listNotesPlay[i];

            for (int j = 0; j < listSequenceNote.Count; j ++)
            {
                MusicNoteData data = (MusicNoteData) listSequenceNote[j];

                if (!data.isExtra)
                    return data;
            }
        }

        return null;
    }
}
