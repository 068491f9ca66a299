using System;
using UnityEngine;

/// <summary>
/// The main menu's manager. The player's settings are kept here, in PlayerPrefsAM, and read
/// through the static getters by the menu elements and by the game scenes.
/// </summary>
[Serializable]
public class GUIManagerMainScene : zaltaLinManager
{
    public static string PLAYER_NAME_KEY = "am_iw_player_name";
    public static string PLAYER_ICON_KEY = "am_iw_player_icon";
    public static string MUSIC_KEY = "am_iw_music_value";
    public static string SOUND_KEY = "am_iw_sound_value";
    public static string SCORE_SHARING_KEY = "am_iw_score_sharing";
    public static string SCORE_TYPE_KEY = "am_iw_score_type";
    public static string CAMPAIGN_LEVEL_KEY = "am_iw_campaign_level";

    /// <summary>
    /// Purchase state: 0 is unpaid, and zaltaLinList greys items below 1 and 2. There is no
    /// store in this code, so nothing in the game sets it.
    /// </summary>
    public static int purType = 0;

    /// <summary>
    /// The menu music; GamePlayOptions plays it again when the application comes back.
    /// </summary>
    public AudioSource _audio;

    public static string GetPlayerName()
    {
        return PlayerPrefsAM.GetString(PLAYER_NAME_KEY, "Player");
    }

    public static void SetPlayerName(string name)
    {
        PlayerPrefsAM.SetString(PLAYER_NAME_KEY, name);
    }

    /// <summary>
    /// Index of the player's ball, into WarBallManager's body and blood prefabs.
    /// </summary>
    public static int GetPlayerIcon()
    {
        return PlayerPrefsAM.GetInt(PLAYER_ICON_KEY, 0);
    }

    /// <summary>
    /// Volumes from 0 to 1, as the menu sliders store them.
    /// </summary>
    public static float GetMusicValue()
    {
        return PlayerPrefsAM.GetFloat(MUSIC_KEY, 1f);
    }

    public static float GetSoundValue()
    {
        return PlayerPrefsAM.GetFloat(SOUND_KEY, 1f);
    }

    /// <summary>
    /// Stored as 1 for on and 0 for off, as the menu switchers store them.
    /// </summary>
    public static bool GetScoreSharing()
    {
        return PlayerPrefsAM.GetInt(SCORE_SHARING_KEY, 1) > 0;
    }

    public static ScoreType GetScoreType()
    {
        return (ScoreType)PlayerPrefsAM.GetInt(SCORE_TYPE_KEY, (int)ScoreType.Campaign);
    }

    public static int GetPurType()
    {
        return purType;
    }

    /// <summary>
    /// The campaign level being played, counted from 0 (the last one is 31).
    /// </summary>
    public static int GetCampaignLevel()
    {
        return PlayerPrefsAM.GetInt(CAMPAIGN_LEVEL_KEY, 0);
    }

    public static void SetCampaignLevel(int level)
    {
        PlayerPrefsAM.SetInt(CAMPAIGN_LEVEL_KEY, level);
    }
}
