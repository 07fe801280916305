using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Speech-bubble character that shows queued phrases one at a time. SayHello adds a phrase unless
/// it is already queued. Update shows the front entry whenever currentTime passes timeOn, and hides
/// the object when the queue is empty. Each frame it also compares saved achievement values with a
/// snapshot and queues "ACHIEVEMENT" when one changes, with newAchivement holding which icon to
/// show.
/// </summary>
public class HippoComment : MonoBehaviour {
	
	public float timeOn;
    public float currentTime;

    public int rnd;

    public bool cansay = true;
    private int newAchivement = -1;

    public Texture2D[] Achivements;
    public GameObject goAchivements;

    private int[] oldAchivements;


    private ArrayList sayList;

    public GameObject txtGO;
    public GameObject speakplane1;
    public GameObject speakplane2;

    private Vector3 vspeakplane1;
    private Vector3 vspeakplane2;

    public Logic linkLogic;
    void Awake()
     { 
        
        sayList = new ArrayList();
        // Starting at timeOn makes the first Update act straight away, either showing a queued
        // phrase or hiding the bubble.
        currentTime = timeOn;

	}


    void Start()
    {
        vspeakplane1 = speakplane1.transform.localScale;
    }
	// Update is called once per frame
	void Update () 
    {
        currentTime+= Time.deltaTime;

        if (txtGO.renderer.enabled)
        {
            // Breathing pulse at sin(3·t): text scale 0.035 ± 1/300, speech plane ±1% of its
            // starting scale.
            txtGO.transform.localScale = Vector3.one * (0.035f + Mathf.Sin(currentTime * 3) / 300.0f);
            speakplane1.transform.localScale = vspeakplane1 * (1.0f + Mathf.Sin(currentTime * 3) / 100.0f);
        }

        if (currentTime > timeOn)
        {
            if (sayList.Count != 0){

                TexAnimation txanimation = gameObject.GetComponentInChildren<TexAnimation>();
                if (txanimation != null)
                {
                    txanimation.PlayAnimation();
                }

                linkLogic.linkTools.OnOffRender(gameObject, true);

                if ((string)sayList[0] == "ACHIEVEMENT")
                {
                    goAchivements.renderer.enabled = true;
                    // Clearing newAchivement lets the next changed achievement be picked up at the
                    // end of this Update.
                    goAchivements.renderer.material.mainTexture = Achivements[newAchivement];
                    newAchivement = -1;
                    currentTime = 0;
                }
                else if ((string)sayList[0] == "YUMMI")
                {
                    goAchivements.renderer.enabled = false;
                    // Starting the timer at 3 shortens how long this phrase stays to timeOn − 3
                    // seconds.
                    currentTime = 3.0f;
                }
                else
                {
                    goAchivements.renderer.enabled = false;
                    currentTime = 0.0f;
                }
                
                txtGO.GetComponent<TextMesh>().text = (string)sayList[0];
                // Removing the front entry lets the next phrase appear once the timer passes
                // timeOn again.
                sayList.Remove(sayList[0]);

            }
            else
            {
                linkLogic.linkTools.OnOffRender(gameObject, false);
            }
        }

        // A new change is looked for only while none is pending. Calling SayHello every frame
        // while one is pending adds nothing, because the queue skips entries already present.
        if (newAchivement == -1) newAchivement = CheckForNewAchivements();
        if (newAchivement != -1) SayHello("ACHIEVEMENT");
       
    }

    private int CheckForNewAchivements()
    {
        // The first call copies the current values, so achievements already held then are never
        // announced.
        if (oldAchivements == null)
        {
            oldAchivements = new int[linkLogic.linkTools.saveload.Achievements.Length];
            for (int i = 0; i < oldAchivements.Length; i++)
            {
                oldAchivements[i] = linkLogic.linkTools.saveload.Achievements[i];
            }
        }

        for (int i = 0; i < oldAchivements.Length; i++)
        {
            // The snapshot is updated before returning, so each change is reported once; a call
            // returns only the lowest changed index.
            if (oldAchivements[i] != linkLogic.linkTools.saveload.Achievements[i])
            {
                oldAchivements[i] = linkLogic.linkTools.saveload.Achievements[i];
                return i;
            }
        }
            
        return -1;
    }
	
	
	
	public void SayHello(string texttosay){
		
		if (!sayList.Contains(texttosay))
            sayList.Add(texttosay);
	}
}
