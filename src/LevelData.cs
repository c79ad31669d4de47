/*
 * Loads one level from a JSON text asset under Resources/Level and exposes its fields. These are
 * the length bounds, a size ratio, the note count, star thresholds, a flat list of note lengths,
 * and a list of note sequences built as MusicNoteData objects. All parsing happens in the named
 * constructor; the parameterless one leaves every field at its default.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;
using System.IO;

public class LevelData
{
    public float maxLength;
    public float minLength;
    public float ratioSize;
    public int numNote;
    /// <summary>
    /// Holds boxed floats, one for each entry of the JSON notes array.
    /// </summary>
    public ArrayList listNotes = new ArrayList();
    /// <summary>
    /// Each entry is an ArrayList of MusicNoteData, one for each inner array of notes_full.
    /// </summary>
    public ArrayList listNotesPlay = new ArrayList();

    public int scoreStar1;
    public int scoreStar2;
    public int scoreStar3;

    public int numberNoteStar1;
    public int numberNoteStar2;
    public int numberNoteStar3;

    public string songName;
    public string singer;

    public string songID;

    public LevelData ()
    {
        
    }

    public LevelData (string name)
    {
        try {
            Debug.Log ("loadLevel :: " + name);

            TextAsset txtAsset = Resources.Load ("Level/" + name) as TextAsset;
            string json = txtAsset.text;

            SimpleJSON.JSONNode jsonObj = SimpleJSON.JSON.Parse (json);

            minLength = jsonObj ["min_length"].AsFloat;

            maxLength = jsonObj ["max_length"].AsFloat;

            songID = name;

            songName = jsonObj ["songName"];

            singer = jsonObj ["singer"];

            numNote = jsonObj ["num_note"].AsInt;

            // A missing ratio_size key defaults to 1.
            ratioSize = jsonObj ["ratio_size"] == null ? 1 : jsonObj ["ratio_size"].AsFloat;

            // Star thresholds are fractions of numNote, rounded down: with 20 notes they are 5, 9
            // and 20.
            numberNoteStar1 = Mathf.FloorToInt (numNote * 0.25f);

            numberNoteStar2 = Mathf.FloorToInt (numNote * 0.45f);

            numberNoteStar3 = Mathf.FloorToInt (numNote * 1);

            Debug.Log ("numNote :: " + numNote);

            listNotes.Clear ();
            SimpleJSON.JSONArray arrNotes = jsonObj ["notes"].AsArray;
            for (int i = 0; i < arrNotes.Count; i++) {
                float noteLength = arrNotes [i].AsFloat;
                listNotes.Add (noteLength);
            }

            listNotesPlay.Clear ();
            SimpleJSON.JSONArray arrNotesPlay = jsonObj ["notes_full"].AsArray;
            // notes_full is an array of arrays; each inner array becomes one sequence, and
            // is_extra counts as true only for the value 1.
            foreach (JSONArray outArray in arrNotesPlay) {
                ArrayList listNotesSequence = new ArrayList ();
                foreach (JSONClass obj in outArray) {
                    int noteID = obj ["note_id"].AsInt;
                    float startTime = obj ["start_time"].AsFloat;
                    int vol = obj ["vol"].AsInt;
                    float length = obj ["length"].AsFloat;
                    float offsetTime = obj ["offset_time"].AsFloat;
                    bool isExtra = obj ["is_extra"].AsInt == 1 ? true : false;
                    MusicNoteData noteData = new MusicNoteData (noteID, vol, startTime, length, offsetTime, 0);
                    noteData.setExtraNoteFlag (isExtra);

                    listNotesSequence.Add (noteData);
                }

                listNotesPlay.Add (listNotesSequence);
            }

        } catch (IOException ex) {
            Debug.LogError (ex.ToString ());
        }
    }
}
