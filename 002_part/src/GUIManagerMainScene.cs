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

    /// <summary>
    /// Copied on each menu switch and start; its SetSoundValue gives it the sound volume.
    /// </summary>
    public GameObject click;

    /// <summary>
    /// What the values of the limit widgets stand for; times are in seconds.
    /// </summary>
    private static int[] FRAG_LIMITS = { 3, 5, 10, 15, 20 };
    private static int[] POINT_LIMITS = { 50, 100, 150, 200, 300 };
    private static float[] TIME_LIMITS = { 120, 300, 600, 900, 1200 };

    // The quick-game choices as the widgets send them: game type 0 deathmatch, 1 team deathmatch,
    // 2 domination; enemies count value + 1; difficulty as BOT_COMPLEXITY_TYPES; the limits index
    // the tables above. A hosted game uses them too.
    private int _gameType;
    private int _enemiesCount = 2;
    private int _enemiesDifficult;
    private int _fragLimit = 1;
    private int _pointLimit = 1;
    private int _timeLimit = 1;

    private int _currentMenu;

    private AsyncOperation _loading;

    public override void InitElements()
    {
        base.InitElements();

        // The widgets show the stored options and the choices; the score sharing switcher and the
        // name field read their own keys.
        SendMsg((int)ELEMENT_ID.MUSIC, (int)Mathf.Round(GetMusicValue() * 100));
        SendMsg((int)ELEMENT_ID.SOUND, (int)Mathf.Round(GetSoundValue() * 100));
        SendMsg((int)ELEMENT_ID.PLAYER_ICON, GetPlayerIcon());
        SendMsg((int)ELEMENT_ID.SCORE_TYPE, (int)GetScoreType());
        SendMsg((int)ELEMENT_ID.GAME_TYPE, _gameType);
        SendMsg((int)ELEMENT_ID.ENEMIES_COUNT, _enemiesCount);
        SendMsg((int)ELEMENT_ID.ENEMIES_DIFFICULT, _enemiesDifficult);
        SendMsg((int)ELEMENT_ID.FRAG_LIMIT, _fragLimit);
        SendMsg((int)ELEMENT_ID.POINT_LIMIT, _pointLimit);
        SendMsg((int)ELEMENT_ID.TIME_LIMIT, _timeLimit);

        ActivateMenu((int)ELEMENT_ID.START_MENU);
    }

    public override void Click()
    {
        if (click) Instantiate(click);
    }

    public override void Click(int elementID, int value)
    {
        base.Click(elementID, value);

        AsyncOperation o = null;

        switch ((ELEMENT_ID)elementID)
        {
            case ELEMENT_ID.START_MENU_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.START_MENU);
                break;
            case ELEMENT_ID.QUICK_GAME_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.QUICK_MENU);
                break;
            case ELEMENT_ID.SINGLE_PLAYER_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.SIGLE_PLAYER_MENU);
                break;
            case ELEMENT_ID.MULTI_PLAYER_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.MULTI_PLAYER_MENU);
                break;
            case ELEMENT_ID.OPTIONS_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.OPTIONS_MENU);
                break;
            case ELEMENT_ID.PLAYER_OPTIONS_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.PLAYER_MENU);
                break;
            case ELEMENT_ID.SCORES_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.SCORES_MENU);
                break;
            case ELEMENT_ID.ABOUT_BUTTON:
                Click();
                ActivateMenu((int)ELEMENT_ID.ABOUT_MENU);
                break;
            case ELEMENT_ID.HOST_WIFI_BUTTON_MENU:
                Click();
                ActivateMenu((int)ELEMENT_ID.HOST_WIFI_MENU);
                break;
            case ELEMENT_ID.JOIN_WIFI_BUTTON_MENU:
                Click();
                ActivateMenu((int)ELEMENT_ID.JOIN_WIFI_MENU);
                break;
            case ELEMENT_ID.BACK_BUTTON:
                Click();
                // One level up: the player menu belongs to the options, the Wi-Fi menus to the
                // multiplayer menu, the rest to the start menu.
                if (_currentMenu == (int)ELEMENT_ID.PLAYER_MENU) ActivateMenu((int)ELEMENT_ID.OPTIONS_MENU);
                else if (_currentMenu == (int)ELEMENT_ID.HOST_WIFI_MENU || _currentMenu == (int)ELEMENT_ID.JOIN_WIFI_MENU) ActivateMenu((int)ELEMENT_ID.MULTI_PLAYER_MENU);
                else ActivateMenu((int)ELEMENT_ID.START_MENU);
                break;

            case ELEMENT_ID.GAME_TYPE:
                _gameType = value;
                SendMsg(elementID, value);
                UpdateLimits();
                break;
            case ELEMENT_ID.ENEMIES_COUNT:
                _enemiesCount = value;
                break;
            case ELEMENT_ID.ENEMIES_DIFFICULT:
                _enemiesDifficult = value;
                break;
            case ELEMENT_ID.FRAG_LIMIT:
                _fragLimit = value;
                break;
            case ELEMENT_ID.POINT_LIMIT:
                _pointLimit = value;
                break;
            case ELEMENT_ID.TIME_LIMIT:
                _timeLimit = value;
                break;

            // The lists send a negative value when they only scroll; a level is started by the
            // index of the centred item, unless the list shows it locked.
            case ELEMENT_ID.LEVELS_LIST:
                if (value < 0 || IsLocked(elementID, value)) break;
                Click();
                o = GameManager.StartQuickGame(_gameType, value, GetEnemiesCount(value, false), (BOT_COMPLEXITY_TYPES)_enemiesDifficult, GetLimit(), TIME_LIMITS[_timeLimit]);
                if (o != null) ActivateLoading(o);
                break;
            case ELEMENT_ID.CAMPAIGN_LEVELS_LIST:
                if (value < 0 || IsLocked(elementID, value)) break;
                Click();
                // GUIManagerGame reads the level back for its hints, restart and next.
                SetCampaignLevel(value);
                o = GameManager.StartCampaign(value);
                if (o != null) ActivateLoading(o);
                break;
            case ELEMENT_ID.MP_LEVELS_LIST:
                if (value < 0 || IsLocked(elementID, value)) break;
                Click();
                o = GameManager.StartHostGame(_gameType, value, GetEnemiesCount(value, true), GetLimit(), TIME_LIMITS[_timeLimit]);
                if (o != null) ActivateLoading(o);
                break;
            case ELEMENT_ID.JOIN_LIST:
                if (value < 0 || IsLocked(elementID, value)) break;
                Click();
                UpdateJoinList.StartLevel(value);
                ActivateLoading(null);
                break;

            case ELEMENT_ID.MUSIC:
                PlayerPrefsAM.SetFloat(MUSIC_KEY, value / 100f);
                if (_audio) _audio.volume = GetMusicValue();
                break;
            case ELEMENT_ID.SOUND:
                PlayerPrefsAM.SetFloat(SOUND_KEY, value / 100f);
                break;
            case ELEMENT_ID.PLAYER_ICON:
                PlayerPrefsAM.SetInt(PLAYER_ICON_KEY, value);
                SendMsg(elementID, value);
                break;
            case ELEMENT_ID.SCORE_TYPE:
                PlayerPrefsAM.SetInt(SCORE_TYPE_KEY, value);
                SendMsg(elementID, value);
                GetElement((int)ELEMENT_ID.SCORE_LIST).UpdateList();
                break;
        }
    }

    public override void ActivateMenu(int elementID)
    {
        base.ActivateMenu(elementID);

        _currentMenu = elementID;

        if (elementID == (int)ELEMENT_ID.QUICK_MENU) UpdateLimits();
        if (elementID == (int)ELEMENT_ID.SCORES_MENU) GetElement((int)ELEMENT_ID.SCORE_LIST).UpdateList();
    }

    public override void Render(float deltaTime)
    {
        base.Render(deltaTime);

        // zaltaLinProgress counts in thousandths.
        if (_loading != null) SendMsg((int)ELEMENT_ID.LOADING_PROGRESS, (int)(_loading.progress * 1000));
    }

    /// <summary>
    /// Domination plays to a point limit, the other games to a frag limit, in the same place.
    /// </summary>
    private void UpdateLimits()
    {
        SetVisibility((int)ELEMENT_ID.FRAG_LIMIT, _gameType != 2);
        SetVisibility((int)ELEMENT_ID.POINT_LIMIT, _gameType == 2);
    }

    private int GetLimit()
    {
        return _gameType == 2 ? POINT_LIMITS[_pointLimit] : FRAG_LIMITS[_fragLimit];
    }

    /// <summary>
    /// The chosen enemies, as many as the level leaves room for beside the player.
    /// </summary>
    private int GetEnemiesCount(int levelNumber, bool isNet)
    {
        return Mathf.Min(_enemiesCount + 1, GameManager.GetMaxAllowedPlayersAmount(_gameType, levelNumber, isNet) - 1);
    }

    /// <summary>
    /// The items that zaltaLinList greys: campaign levels past the progress; quick levels past the
    /// second below purchase 1; hosted levels, and joined games on a level past the second, below
    /// purchase 2.
    /// </summary>
    private bool IsLocked(int elementID, int index)
    {
        bool locked = false;

        if (elementID == (int)ELEMENT_ID.CAMPAIGN_LEVELS_LIST) locked = index > GamePlayOptions.GetCampaignLastLevel();
        else if (elementID == (int)ELEMENT_ID.LEVELS_LIST) locked = GetPurType() < 1 && index > 1;
        else if (elementID == (int)ELEMENT_ID.MP_LEVELS_LIST) locked = GetPurType() < 2;
        else if (elementID == (int)ELEMENT_ID.JOIN_LIST) locked = GetPurType() < 2 && ((zaltaLinList)GetElement(elementID)).elementFrame[index] > 1;

        if (locked) print("Locked: elementID = " + elementID + " value = " + index);
        return locked;
    }

    /// <summary>
    /// Shows the loading screen while a level loads; the bar follows the operation when there is
    /// one.
    /// </summary>
    private void ActivateLoading(AsyncOperation loading)
    {
        _loading = loading;
        ActivateMenu((int)ELEMENT_ID.LOADING_SCREEN);
    }
}
