/*
 * A ScriptableObject asset holding the song list. ClearData replaces it with an empty list, and
 * AddSong appends songs with the flag false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Update", menuName = "Data/SongList", order = 1)]
public class SongData : ScriptableObject
{
	public System.Collections.Generic.List<Song> listSong;

	public void ClearData ()
	{
		listSong = new System.Collections.Generic.List<Song> ();
	}

	public void AddSong (string name, string singer, string id)
	{
		listSong.Add (new Song (id, name, singer, false));
	}
}
