using UnityEngine;

/// <summary>
/// Shows the name of the level for a few seconds when it loads.
/// </summary>
public class LevelNameObj : MonoBehaviour {

    public Logic linkLogic;
    public float showTime = 3.0f;

    private float currentTime;

    public void ActivateInOut()
    {
        GetComponent<TextMesh>().text = linkLogic.linkLevelsData.levelName[linkLogic.currentLevel];
        renderer.enabled = true;
        currentTime = showTime;
    }

	void Update () 
    {
        if (currentTime <= 0) return;
        currentTime -= Time.deltaTime;
        if (currentTime <= 0) renderer.enabled = false;
	}
}
