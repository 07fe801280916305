using UnityEngine;

/// <summary>
/// On Tools: plays the background music on Tools' AudioSource, from playlist 0 in the menus and
/// playlist 1 in the levels.
/// </summary>
public class BackgroundMusic : MonoBehaviour {

    public AudioClip[] menuPlaylist;
    public AudioClip[] levelPlaylist;
    public int currentSongInPlaylist;

    /// <summary>
    /// Plays the next song of the playlist, looping; after the last comes the first.
    /// </summary>
    public void ChangePlayList(int playlist)
    {
        AudioClip[] songs = playlist == 0 ? menuPlaylist : levelPlaylist;
        currentSongInPlaylist = (currentSongInPlaylist + 1) % songs.Length;
        audio.clip = songs[currentSongInPlaylist];
        audio.loop = true;
        audio.Play();
    }
}
