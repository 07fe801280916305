/*
 * Level-win popup. Awake shrinks the gum ball and dims all five stars, and Start hides the popup
 * and plays the blow-gum sound. After one second Update reveals it, restarts the clock, grows the
 * gum toward maxGum and lights stars in turn up to maxStars. SetMaxStars supplies the star count,
 * gum size and labels. ClickOnMyBubble first skips to the end of the animation, then pops the
 * bubble and destroys the popup.
 */
using UnityEngine;

public class GameWin : MonoBehaviour {

    public GameObject boomStars;
    public GameObject boomGumprefab;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public GameObject Star4;
    public GameObject Star5;
    public GameObject GumBall;
    public GameObject RestartButton;
    public GameObject MenuButton;
    public GameObject MenuButtonGameCenterTable;
    public GameObject handHelper;
    public Texture starON;
    public Texture starOFF;
    public TextMesh levelNum;
    public TextMesh levelScore;
    public Logic linkLogic;

    /// <summary>
    /// gumSpeed scales the clock for both the gum Lerp and the star thresholds. At 0.5, star n
    /// lights 0.4·n seconds after the reveal and the gum reaches full size after 2 seconds.
    /// </summary>
    private float gumSpeed = 0.5f;

    private float currentTime;
    public Vector3 maxGum; 

    public int maxStars; 
    
    /// <summary>
    /// Once clickedOnes is set, the animation counts as finished, so the next ClickOnMyBubble pops
    /// the bubble instead of skipping.
    /// </summary>
    private bool clickedOnes;
    private bool boom1;
    private bool boom2;
    private bool boom3;
    private bool boom4;
    private bool boom5;

    /// <summary>
    /// visualLocker is false during the hidden one-second delay and true from the reveal on; it
    /// gates all animation below.
    /// </summary>
    private bool visualLocker;

	void Awake () 
    {
        GumBall.transform.localScale = Vector3.zero;
        Star1.renderer.material.mainTexture = starOFF;
        Star2.renderer.material.mainTexture = starOFF;
        Star3.renderer.material.mainTexture = starOFF;
        Star4.renderer.material.mainTexture = starOFF;
        Star5.renderer.material.mainTexture = starOFF;
	}

    void Start()
    {
        linkLogic.SoundPlay(SoundType.BlowGum);

        linkLogic.linkTools.OnOffRender(gameObject, false);

        Destroy(MenuButtonGameCenterTable);

    }
	
	// Update is called once per frame
	void Update () 
    {
        currentTime += Time.deltaTime;


        // The reveal happens once. Resetting currentTime makes the gum and star timings count from
        // the reveal, not from Start.
        if (currentTime > 1.0f && !visualLocker)
        {
            visualLocker = true;
            currentTime = 0.0f;
            linkLogic.linkTools.OnOffRender(gameObject, true);
            linkLogic.linkTools.backgroundmusic.ChangePlayList(0);
        }

        if (!visualLocker) return;

        // Lerp clamps its factor to 1, so the scale stops at maxGum once currentTime·gumSpeed
        // reaches 1.
        GumBall.transform.localScale = Vector3.Lerp(Vector3.zero, maxGum, currentTime * gumSpeed);

        // Unity's Vector3 == tolerates tiny differences, so reaching the clamped end marks the
        // animation finished.
        if (GumBall.transform.localScale == maxGum) clickedOnes = true;
        
        if (currentTime*gumSpeed >= 0.2f && maxStars >= 1)
        {
            // The boom flag makes the texture swap, burst and sound happen once. The rotation
            // (30°/s) and the pulse (scale 100 ± 10 following sin(4·t)) below run every frame.
            if (!boom1)
            {
                // When this is the last star earned, its appearance also marks the animation
                // finished.
                if (maxStars == 1) clickedOnes = true;
                Star1.renderer.material.mainTexture = starON;
                Instantiate(boomStars, Star1.transform.position, Quaternion.identity);
                linkLogic.SoundPlay(SoundType.Star);
                boom1 = true; 
            }

            Star1.transform.Rotate(new Vector3(0, 0, 1), 30 * Time.deltaTime, Space.Self);
            Star1.transform.localScale = Vector3.one * (100 + Mathf.Sin(currentTime * 4) * 10); 
        }
       
        if (currentTime * gumSpeed >= 0.4f && maxStars >= 2)
        {
            if (!boom2)
            {
                if (maxStars == 2) clickedOnes = true;
                Star2.renderer.material.mainTexture = starON;
                Instantiate(boomStars, Star2.transform.position, Quaternion.identity);
                linkLogic.SoundPlay(SoundType.Star);
                boom2 = true; 
            }

            Star2.transform.Rotate(new Vector3(0, 0, 1), 30 * Time.deltaTime, Space.Self);
            Star2.transform.localScale = Vector3.one * (100 + Mathf.Sin(currentTime * 4) * 10); 
        }

        if (currentTime * gumSpeed >= 0.6f && maxStars >=3)
        {
            if (!boom3)
            {
                if (maxStars == 3) clickedOnes = true;
                Star3.renderer.material.mainTexture = starON;
                Instantiate(boomStars, Star3.transform.position, Quaternion.identity);
                linkLogic.SoundPlay(SoundType.Star);
                boom3 = true; 
            }

            Star3.transform.Rotate(new Vector3(0, 0, 1), 30 * Time.deltaTime, Space.Self);
            Star3.transform.localScale = Vector3.one * (100 + Mathf.Sin(currentTime * 4) * 10); 
        }

        if (currentTime * gumSpeed >= 0.8f && maxStars >=4)
        {
            if (!boom4)
            {
                if (maxStars == 4) clickedOnes = true;
                Star4.renderer.material.mainTexture = starON;
                Instantiate(boomStars, Star4.transform.position, Quaternion.identity);
                linkLogic.SoundPlay(SoundType.Star);
                boom4 = true; 
            }

            Star4.transform.Rotate(new Vector3(0, 0, 1), 30 * Time.deltaTime, Space.Self);
            Star4.transform.localScale = Vector3.one * (100 + Mathf.Sin(currentTime * 4) * 10); 
        }
        
        if (currentTime * gumSpeed >= 1.0f && maxStars >= 5)
        {
            if (!boom5)
            {
                // Five is the highest count, so lighting this star always finishes the animation.
                clickedOnes = true;
                Star5.renderer.material.mainTexture = starON;
                Instantiate(boomStars, Star5.transform.position, Quaternion.identity);
                linkLogic.SoundPlay(SoundType.Star);
                boom5 = true; 
            }

            Star5.transform.Rotate(new Vector3(0, 0, 1), 30 * Time.deltaTime, Space.Self);
            Star5.transform.localScale = Vector3.one * (100 + Mathf.Sin(currentTime * 4) * 10); 
        }
	}

    public void SetMaxStars(int countStars ,int levelnum, int levelscores)
    {
        maxStars = countStars;
        // Integer multiplication comes before the float division: 3 stars gives 6 / 10.0 = 0.6, so
        // the gum grows 0.2 per star.
        maxGum = Vector3.one * (countStars * 2 / 10.0f);

        // Level numbers arrive zero-based and are shown one-based.
        levelNum.text = "LEVEL " + (levelnum + 1).ToString();

        // "#000" pads to at least three digits, so 7 becomes "SCORE 007".
        levelScore.text = "SCORE " + levelscores.ToString("#000");
    }
    
    public bool ClickOnMyBubble()
    {
        if (!clickedOnes)
        {
            linkLogic.SoundPlay(SoundType.Boom);
            clickedOnes = true;
            // Jumping the clock to 100 makes currentTime·gumSpeed 50, past every threshold, so the
            // next frame lights all earned stars and shows the gum at full size. If the popup is
            // not yet revealed, the reveal branch resets the clock to 0 instead.
            currentTime = 100;

            return false;
        }

        // Second click: hide the gum, spawn the pop effect at its position and destroy the popup
        // 0.7 s later; true tells the caller the bubble popped.
        GumBall.renderer.enabled = false;
        Instantiate(boomGumprefab, GumBall.transform.position, transform.rotation);
        Destroy(gameObject, 0.7f);

        return true;

    }
}
