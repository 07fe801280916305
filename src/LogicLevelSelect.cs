/*
 * Runs the level select screen. Start finds Tools and shows the episode buttons. Each frame,
 * Update raycasts the release Tools recorded. With no episode chosen, a hit on an episode button
 * hides the episodes and shows that episode's levels, numbered on from its first level. Otherwise
 * a hit on an opened level's button stores that level through SaveLoad and loads the Play scene.
 * Each switch also sets the menu's scene, so the menu follows what is shown.
 */
using System;
using UnityEngine;

/// <summary>
/// Level selection: the episodes first, then the levels of the chosen one. Only opened levels can
/// be played.
/// </summary>
public class LogicLevelSelect : MonoBehaviour {

    public GameObject[] episodes;
    public GameObject[] levels;
    public InGameMenu linkMenu;

    private Tools linkTools;
    // -1 while the episodes are shown.
    private int currentEpisode = -1;

	void Start () 
    {
        linkTools = GameObject.Find("Tools").GetComponent<Tools>();
        DeactivateEpisode();
	}
	
	void Update () 
    {
        if (!linkTools.input.mouseup) return;

        Ray ray = Camera.main.ScreenPointToRay(linkTools.input.position);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit)) return;
        // Clearing the release after a hit keeps scripts that read it later in the same frame from
        // acting on the same click.
        linkTools.input.Reset();

        if (currentEpisode == -1)
        {
            int episode = Array.IndexOf(episodes, hit.collider.gameObject);
            if (episode != -1) ActivateEpisode(episode);
            return;
        }

        int button = Array.IndexOf(levels, hit.collider.gameObject);
        // Button indices run within the episode. With 25 buttons, episode 2 button 3 is level 53,
        // labelled 54. It loads only if it is not past the last opened level.
        int level = currentEpisode * levels.Length + button;
        if (button != -1 && level <= linkTools.saveload.GetLastOpenedLevel())
        {
            linkMenu.menuScene = MenuScene.OFF;
            linkTools.saveload.SetLevelToLoad(level);
            Application.LoadLevel("Play");
        }
	}

    private void ActivateEpisode(int episode)
    {
        currentEpisode = episode;
        foreach (GameObject episodeButton in episodes)
        {
            linkTools.OnOffRender(episodeButton, false);
        }
        for (int i = 0; i < levels.Length; i++)
        {
            linkTools.OnOffRender(levels[i], true);
            levels[i].GetComponent<TextMesh>().text = (episode * levels.Length + i + 1).ToString();
        }
        linkMenu.menuScene = MenuScene.LevelSelect;
    }

    /// <summary>
    /// Hides the levels and shows the episodes again.
    /// </summary>
    public void DeactivateEpisode()
    {
        currentEpisode = -1;
        foreach (GameObject levelButton in levels)
        {
            linkTools.OnOffRender(levelButton, false);
        }
        foreach (GameObject episodeButton in episodes)
        {
            linkTools.OnOffRender(episodeButton, true);
        }
        linkMenu.menuScene = MenuScene.EpisodeSelect;
    }
}
