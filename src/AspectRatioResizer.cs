/*
 * Each frame, sets every configured element's local scale to the value its ResizeElement returns
 * for the aspect ratio read from the shared Tools input.
 */
using UnityEngine;

public class AspectRatioResizer : MonoBehaviour {


    public ResizeElement[] elements;

    private Tools linkTools;
    private TypeAspectRatio oldARatio = TypeAspectRatio.None;
	// Use this for initialization
	void Start () 
    {
        // Tools is looked up by object name, so a GameObject called "Tools" must exist when Start
        // runs.
        linkTools = GameObject.Find("Tools").GetComponent<Tools>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (oldARatio == linkTools.input.AspectRatio) return;

        for (int i=0; i < elements.Length; i++)
        {
            elements[i].gameElement.transform.localScale = elements[i].GetScaleByAspectRatio(linkTools.input.AspectRatio);
        }

	}
}
