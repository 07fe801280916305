using UnityEngine;

/// <summary>
/// Plays its frames once on its renderer, at fps frames a second, and stays on the last.
/// </summary>
public class TexAnimation : MonoBehaviour {

    public Texture[] frames;
    public int fps = 12;

    // -1 while no animation plays.
    private int currentFrame = -1;
    private float currentTime;

    public void PlayAnimation()
    {
        currentFrame = 0;
        currentTime = 0;
        renderer.material.mainTexture = frames[0];
    }

	void Update () 
    {
        if (currentFrame == -1) return;
        currentTime += Time.deltaTime;
        if (currentTime < 1.0f / fps) return;
        currentTime = 0;
        currentFrame++;
        if (currentFrame == frames.Length)
        {
            currentFrame = -1;
            return;
        }
        renderer.material.mainTexture = frames[currentFrame];
	}
}
