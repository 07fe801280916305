using UnityEngine;

/// <summary>
/// Made once from the Tools prefab and kept across scenes: the saved progress, the player's input,
/// the background music on its AudioSource and the sound helpers.
/// </summary>
public class Tools : MonoBehaviour {

    public bool LiteVersion;
    public string httpToFullVersion;
    public SaveLoad saveload;
    public InputControl input;
    public BackgroundMusic backgroundmusic;

    void Awake () 
    {
        DontDestroyOnLoad(gameObject);
        saveload = new SaveLoad();
        input = new InputControl();
        backgroundmusic = GetComponent<BackgroundMusic>();
        audio.volume = saveload.musicLevel;
        backgroundmusic.ChangePlayList(0);
    }

    void Update () 
    {
        input.Update();
    }

    /// <summary>
    /// Shows or hides every renderer of go and its children.
    /// </summary>
    public void OnOffRender(GameObject go, bool on)
    {
        foreach (Renderer render in go.GetComponentsInChildren<Renderer>())
        {
            render.enabled = on;
        }
    }

    /// <summary>
    /// Plays the clip once, at the sound level, from an object that is removed when it ends.
    /// </summary>
    public void PlayAudioAtPoint(AudioClip clip, float pitch)
    {
        GameObject sound = new GameObject("One shot audio");
        AudioSource source = sound.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = saveload.soundLevel;
        source.pitch = pitch;
        source.Play();
        Destroy(sound, clip.length);
    }

    public void SetSoundOn () { saveload.soundLevel = 1.0f; }

    public void SetSoundOff () { saveload.soundLevel = 0.0f; }

    public void SetMusicOn () { SetMusicLevel(1.0f); }

    public void SetMusicOff () { SetMusicLevel(0.0f); }

    private void SetMusicLevel(float level)
    {
        saveload.musicLevel = level;
        audio.volume = level;
    }
}
