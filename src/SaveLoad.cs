using UnityEngine;

/// <summary>
/// The player's progress and settings, kept with PlayerPrefs: per level the best stars, special
/// stars and score, the achievements, the last opened level, the level to load, sound and music.
/// </summary>
public class SaveLoad {

    public const int levelsCount = 100;
    public const int levelsInEpisode = 25;

    /// <summary>
    /// 1 for each earned achievement; SaveAchievement changes it in place.
    /// </summary>
    public int[] Achievements = new int[12];

    public SaveLoad()
    {
        for (int i = 0; i < Achievements.Length; i++)
        {
            Achievements[i] = LoadAchievement(i);
        }
    }

    public float soundLevel
    {
        get { return PlayerPrefs.GetFloat("soundLevel", 1.0f); }
        set { PlayerPrefs.SetFloat("soundLevel", value); }
    }

    public float musicLevel
    {
        get { return PlayerPrefs.GetFloat("musicLevel", 1.0f); }
        set { PlayerPrefs.SetFloat("musicLevel", value); }
    }

    public int LoadAchievement(int index)
    {
        return PlayerPrefs.GetInt("achievement" + index, 0);
    }

    public void SaveAchievement(int index)
    {
        Achievements[index] = 1;
        PlayerPrefs.SetInt("achievement" + index, 1);
    }

    /// <summary>
    /// Keeps the best stars, special stars and score of the level, and opens the next level.
    /// </summary>
    public void Save(int level, int stars, int specialStars, int score)
    {
        int[] record = Load(level);
        PlayerPrefs.SetInt("stars" + level, Mathf.Max(record[0], stars));
        PlayerPrefs.SetInt("specialStars" + level, Mathf.Max(record[1], specialStars));
        PlayerPrefs.SetInt("score" + level, Mathf.Max(PlayerPrefs.GetInt("score" + level, 0), score));
        if (level + 1 > GetLastOpenedLevel())
        {
            PlayerPrefs.SetInt("lastOpenedLevel", Mathf.Min(level + 1, levelsCount - 1));
        }
    }

    /// <summary>
    /// The saved record of the level: { stars, specialStars }.
    /// </summary>
    public int[] Load(int level)
    {
        return new int[] { PlayerPrefs.GetInt("stars" + level, 0), PlayerPrefs.GetInt("specialStars" + level, 0) };
    }

    /// <summary>
    /// Stars and special stars of the episode's levels.
    /// </summary>
    public int GetCountAllStarsInEpisode(int episode)
    {
        int count = 0;
        for (int level = episode * levelsInEpisode; level < (episode + 1) * levelsInEpisode; level++)
        {
            int[] record = Load(level);
            count += record[0] + record[1];
        }
        return count;
    }

    public int LoadQuickScoreCountInEpisode(int episode)
    {
        int score = 0;
        for (int level = episode * levelsInEpisode; level < (episode + 1) * levelsInEpisode; level++)
        {
            score += PlayerPrefs.GetInt("score" + level, 0);
        }
        return score;
    }

    public int LoadQuickCountAllStars()
    {
        int count = 0;
        for (int episode = 0; episode < levelsCount / levelsInEpisode; episode++)
        {
            count += GetCountAllStarsInEpisode(episode);
        }
        return count;
    }

    public void SetLevelToLoad(int level)
    {
        PlayerPrefs.SetInt("levelToLoad", level);
    }

    public int GetLevelToLoad()
    {
        return PlayerPrefs.GetInt("levelToLoad", 0);
    }

    public int GetLastOpenedLevel()
    {
        return PlayerPrefs.GetInt("lastOpenedLevel", 0);
    }
}
