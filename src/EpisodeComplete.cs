/*
 * Episode-complete screen. It reads the finished episode index from PlayerPrefs and fills in the
 * background, title, star total and score from the save data. It then fires three star bursts
 * every second until a tap returns to level select.
 */
using UnityEngine;

public class EpisodeComplete : MonoBehaviour {


    public Tools linkTools;

    public GameObject boomStar;
    public Transform gumBuble;
    public backElement[] Backgroungs;
    public Renderer bgrender;
    public TextMesh episodeTXT;
    public TextMesh starsCount;
    public TextMesh scoreCount;
    private float currentTime;
    private float bcurrentTime;
	// Use this for initialization
	void Start () 
    {
        linkTools = GameObject.Find("Tools").GetComponent<Tools>();

        // The index is zero-based and defaults to 0. It also indexes Backgroungs for the tint, so
        // it must be below that array's length.
        int numEpCOn = PlayerPrefs.GetInt("ecnum", 0);

        // Integer Random.Range excludes its upper bound, so the texture comes from entries 0 to 3
        // at random, while the tint follows the episode.
        bgrender.material.mainTexture = Backgroungs[UnityEngine.Random.Range(0, 4)].texture;
        bgrender.material.color = Backgroungs[numEpCOn].color;

        // The episode is shown one-based, so stored index 0 reads "EPISODE 1 COMPLETE!".
        episodeTXT.text = "EPISODE " + (numEpCOn + 1).ToString() + " COMPLETE!";
        starsCount.text = linkTools.saveload.GetCountAllStarsInEpisode(numEpCOn).ToString();
        scoreCount.text = "SCORE " + linkTools.saveload.LoadQuickScoreCountInEpisode(numEpCOn).ToString();

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (linkTools.input.mouseup)
        {
            Application.LoadLevel("LevelSelect");
            // Returning skips this frame's burst timing once the level load has been requested.
            return;
        }

        currentTime += Time.deltaTime;
        bcurrentTime += Time.deltaTime;

        // The two timers run independently; only currentTime is reset here, once per second, after
        // spawning three bursts at random offsets within ±3.5 units of this object.
        if (currentTime >= 1.0f)
        {

            Instantiate(boomStar, transform.position + new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-3.5f, 3.5f), 0.0f), Quaternion.identity);
            Instantiate(boomStar, transform.position + new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-3.5f, 3.5f), 0.0f), Quaternion.identity);
            Instantiate(boomStar, transform.position + new Vector3(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-3.5f, 3.5f), 0.0f), Quaternion.identity);

            currentTime = 0.0f;
        }

      
	}
}
