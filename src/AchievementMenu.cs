/*
 * Shows one tile per achievement. Tiles whose saved achievement value is 1 lose their lock, and
 * every tile gets its picture and caption.
 */
using UnityEngine;

public class AchievementMenu : MonoBehaviour {

    public GameObject[] goAchievemets;
    public Texture[] aTextures;
    public string[] aTXT;
    private Tools linkTools;
	
	void Start () {
	     linkTools = GameObject.Find ("Tools").GetComponent<Tools>();
		 
		 // goAchievemets, aTextures and aTXT are read with the same index, so each array must be
		 // at least as long as goAchievemets.
		 for (int i=0; i<goAchievemets.Length; i++)
		 {
		 	if (linkTools.saveload.LoadAchievement(i) == 1){
		 		Destroy(goAchievemets[i].transform.FindChild("Lock").gameObject);
		 	}
		 	
		 	goAchievemets[i].transform.FindChild("Achiv").renderer.material.mainTexture = aTextures[i];
		 	goAchievemets[i].transform.FindChild("txt").GetComponent<TextMesh>().text = aTXT[i];
		 }
		 
	}
}
