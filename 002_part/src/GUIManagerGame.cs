/*
 * Runs the in-game menus and HUD on top of zaltaLinManager. Init records the game mode and network
 * role. InitElements lays out elements from the screen size and opens the first screen, which is
 * hint pages, a countdown or the game menu. Button presses come through Click(elementID, value),
 * and Render maps Escape onto the same ids. Pause and end of game share menus 1 and 2, with
 * UpdateStatistic filling their score tables. The flags _isStarted, _isPause and _isGameEnd, set
 * along the way, decide what Render and ActivateGameMenu do next.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIManagerGame : zaltaLinManager
{
    /// <summary>
    /// 2 for domination, 1 for team deathmatch, 0 otherwise; 0 selects the single-list score menu
    /// (2), any other value the two-team menu (1).
    /// </summary>
    private int _gameType;

    /// <summary>
    /// 0 offline, 1 network server, 2 network client; only offline play freezes the game through
    /// PauseManagerScript, network play just hides the joysticks.
    /// </summary>
    private int _netType;

    private PauseManagerScript _pauseManagerScript;

    private GUIManagerGame _object;

    /// <summary>
    /// Set in Init for offline play; for network play StartGame or Render sets it, and Render's
    /// check on it keeps the countdown from starting twice.
    /// </summary>
    private bool _isStarted;

    /// <summary>
    /// Campaign level read in InitElements, used for every CampaignHints lookup.
    /// </summary>
    private int levelNumber;

    /// <summary>
    /// Instantiated anew on every button click.
    /// </summary>
    public UnityEngine.GameObject click;

    private bool _isPause;

    private bool _isGameEnd;

    /// <summary>
    /// Index of the hint page shown, starting at 0; UpdateHint hides the prev/next buttons at the
    /// ends so it stays within the level's hint count.
    /// </summary>
    private int _currentHintId;

    public override void Init()
    {
        _object = this;

        if (GamePlayOptions.isDominationGame)
        {
            _gameType = 2;
        }
        else
        {
            if (GamePlayOptions.isTeamDeathmatch)
            {
                _gameType = 1;
            }
            else
            {
                _gameType = 0;
            }
        }

        if (NetworkOptions.isNetworkGame)
        {
            if (Network.isServer)
            {
                _netType = 1;
            }
            else
            {
                _netType = 2;
            }
        }
        else
        {
            _netType = 0;
            // Offline games count as started at once, so Render never starts its own countdown;
            // InitElements starts it instead.
            _isStarted = true;
        }

        base.Init();
    }

    /// <summary>
    /// Positions are derived from half the screen height. Example with SCREEN_HEIGHT 640 and
    /// iPhoneMul 1: element 10 gets rect.y 256, element 11 gets -240 and element 12 gets -240.
    /// Element 7 and element 13 are moved through their transforms, scaled by PIXEL_SIZE. Element 7
    /// is used without a presence check.
    /// </summary>
    public override void InitElements()
    {
        GUIManagerGame self = this;
        zaltaLinElement a = null;

        a = GetElement(7);

        int iPadMul = 0;

        // Off iPad, elements 11 and 12 are pushed 32 apart horizontally, 11 to the right and 12 to
        // the left.
        if (!iPad)
        {
            iPadMul = 32;
        }

        float y = SCREEN_HEIGHT*0.5f*PIXEL_SIZE*iPhoneMul;
        Vector3 localPos = a.transform.localPosition;
        localPos.y = y;
        a.transform.localPosition = localPos;

        a = GetElement(10);

        if (a)
        {
            a.rect.y = SCREEN_HEIGHT*0.5f*iPhoneMul-64;
        }

        a = GetElement(11);

        if (a)
        {
            a.rect.y = -SCREEN_HEIGHT*0.5f*iPhoneMul+80;
            a.rect.x = a.rect.x+iPadMul;
        }

        a = GetElement(12);

        if (a)
        {
            a.rect.y = -(SCREEN_HEIGHT*0.5f*iPhoneMul-80);
            a.rect.x = a.rect.x-iPadMul;
        }

        a = GetElement(13);

        if (a)
        {
            float y1 = -(SCREEN_HEIGHT*0.5f*iPhoneMul-160)*PIXEL_SIZE;
            Vector3 localPos1 = a.transform.localPosition;
            localPos1.y = y1;
            a.transform.localPosition = localPos1;
        }

        base.InitElements();

        // Looked up by object name, so the scene must contain an object named PauseManagerScript
        // with that component.
        _pauseManagerScript = (PauseManagerScript)GameObject.Find("PauseManagerScript").GetComponent(typeof(PauseManagerScript));

        levelNumber = GUIManagerMainScene.GetCampaignLevel();

        // Campaign levels with hints open the hint pages paused. Offline games without hints show
        // the countdown paused. Network games go straight to the game menu, and StartGame or
        // Render starts their countdown later.
        if (GamePlayOptions.isCampaignGame && CampaignHints.GetLevelHintCount(levelNumber) > 0)
        {
            self.ActivateHintMenu();
            _pauseManagerScript.PauseGame();
        }
        else
        {
            if (_netType == 0)
            {
                StartCoroutine_Auto(self.ActivateCountDown());
                _pauseManagerScript.PauseGame();
            }
            else
            {
                self.ActivateGameMenu();
            }
        }
    }

    public override void Click()
    {
        UnityEngine.Object.Instantiate((UnityEngine.Object)click);
    }

    /// <summary>
    /// The value argument is not used; each branch runs one action and spawns the click object.
    /// </summary>
    public override void Click(int elementID, int value)
    {
        GUIManagerGame self = this;
        int id = elementID;

        if (id == 10)
        {
            Click();
            PauseGame();
        }
        else if (id == 20)
        {
            Click();
            StartCoroutine_Auto(ResumeGame());
        }
        else if (id == 21)
        {
            LeaveGame();
            Click();
        }
        else if (id == 22)
        {
            RestartCampaignLevel();
            Click();
        }
        else if (id == 23)
        {
            NextCampaignLevel();
            Click();
        }
        else if (id == 12)
        {
            StartGame();
            Click();
        }
        else if (id == 11)
        {
            ChangeTeam();
            Click();
        }
        else if (id == 63)
        {
            self.ShowPrevHint();
            Click();
        }
        else if (id == 62)
        {
            self.ShowNextHint();
            Click();
        }
    }

    /// <summary>
    /// The two branches mirror each other for the single-list and team menus. Each shows the
    /// in-play element (33 or 31) and hides the end-game elements. UpdateStatistic(0) picks the
    /// neutral result picture.
    /// </summary>
    public override void PauseGame()
    {
        GUIManagerGame self = this;

        if (_gameType == 0)
        {
            ActivateMenu(2);

            Active.SetRecursive(GetElement(32), false);
            Active.SetRecursive(GetElement(33), true);

            Active.SetRecursive(GetElement(35), false);
            Active.SetRecursive(GetElement(37), false);
        }
        else
        {
            ActivateMenu(1);

            Active.SetRecursive(GetElement(30), false);
            Active.SetRecursive(GetElement(31), true);

            Active.SetRecursive(GetElement(34), false);
            Active.SetRecursive(GetElement(36), false);
        }

        self.UpdateStatistic(0);

        // Network games keep running while paused; only the joystick controls are hidden.
        if (_netType == 0)
        {
            _pauseManagerScript.PauseGame();
        }
        else
        {
            Active.SetRecursive(_pauseManagerScript.DualJoysticks, false);
        }

        _isPause = true;
    }

    /// <summary>
    /// Coroutine: the game menu comes back at once. Offline, the unpause and the clearing of
    /// _isPause wait a further 0.2 seconds.
    /// </summary>
    public override System.Collections.IEnumerator ResumeGame()
    {
        ActivateGameMenu();

        if (_netType == 0)
        {
            yield return new WaitForSeconds(0.2f);

            _pauseManagerScript.ResumeGame();
        }
        else
        {
            Active.SetRecursive(_pauseManagerScript.DualJoysticks, true);
        }

        _isPause = false;
    }

    /// <summary>
    /// Shows the loading menu and reloads the stored campaign level, printing the level and the
    /// returned operation.
    /// </summary>
    public override void RestartCampaignLevel()
    {
        GUIManagerGame self = this;
        self.ActivateLoading();

        int level = GUIManagerMainScene.GetCampaignLevel();
        AsyncOperation o = GameManager.StartCampaign(level);
        print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("level to load = ", (object)level), " : "), (object)o));
    }

    /// <summary>
    /// The incremented level is stored before loading, so later GetCampaignLevel calls see the new
    /// level; the increment is checked and throws on overflow.
    /// </summary>
    public override void NextCampaignLevel()
    {
        GUIManagerGame self = this;
        self.ActivateLoading();

        int level = GUIManagerMainScene.GetCampaignLevel();
        level = checked(level+1);

        GUIManagerMainScene.SetCampaignLevel(level);

        AsyncOperation o = GameManager.StartCampaign(level);
    }

    /// <summary>
    /// Offline, it exits through PauseManagerScript; online, it disconnects through the
    /// UDPConnectionGUI found in the scene.
    /// </summary>
    public override void LeaveGame()
    {
        GUIManagerGame self = this;
        self.ActivateLoading();

        if (_netType == 0)
        {
            _pauseManagerScript.ExitGame();
        }
        else
        {
            UDPConnectionGUI connectionGUI = (UDPConnectionGUI)FindObjectOfType(typeof(UDPConnectionGUI));
            connectionGUI.DisconnectFromGame();
        }
    }

    /// <summary>
    /// Reached from element 12, which ActivateGameMenu hides on clients. It swaps the setup
    /// elements 11 to 13 for element 14 and starts the countdown. It sets _isStarted so Render does
    /// not start a second countdown, stops broadcasting and tells every peer to start through the
    /// StartNetworkGame RPC.
    /// </summary>
    public override void StartGame()
    {
        GUIManagerGame self = this;
        Active.Set(GetElement(11), false);
        Active.Set(GetElement(12), false);
        Active.Set(GetElement(13), false);
        Active.Set(GetElement(14), true);

        StartCoroutine_Auto(self.ActivateCountDown());

        _isStarted = true;

        UDPConnectionGUI connectionGUI = (UDPConnectionGUI)FindObjectOfType(typeof(UDPConnectionGUI));
        connectionGUI.StopBroadcast();

        NetworkLevelLoad levelLoad = (NetworkLevelLoad)FindObjectOfType(typeof(NetworkLevelLoad));
        NetworkView networkView = (NetworkView)((Component)levelLoad).GetComponent(typeof(NetworkView));
        networkView.RPC("StartNetworkGame", RPCMode.All, new object[0]);
    }

    public override void ChangeTeam()
    {
        int lastTeam = GamePlayOptions.playerTeamNumber;
        // Team 1 becomes -1 and any other value becomes 1, so for example 0 turns into 1.
        GamePlayOptions.playerTeamNumber = lastTeam != 1 ? 1 : -1;

        NetworkLevelLoad levelLoad = (NetworkLevelLoad)FindObjectOfType(typeof(NetworkLevelLoad));
        NetworkView networkView = (NetworkView)((Component)levelLoad).GetComponent(typeof(NetworkView));
        // Both the old and the new team go to all peers, followed by the local ball halo and
        // element 7.
        networkView.RPC("SetPlayersTeamsForServer", RPCMode.All, new object[] { lastTeam, (object)GamePlayOptions.playerTeamNumber });

        NetPlayerRelativeControl playerControl = (NetPlayerRelativeControl)FindObjectOfType(typeof(NetPlayerRelativeControl));
        RigidAssign rigidAssign = (RigidAssign)((Component)playerControl.warBall).gameObject.GetComponent(typeof(RigidAssign));
        rigidAssign.SetHaloToTeam(GamePlayOptions.playerTeamNumber);

        GameElements gameElements = (GameElements)GetElement(7);
        gameElements.ChangeTeam(GamePlayOptions.playerTeamNumber);
    }

    /// <summary>
    /// Campaign level 31 shows menu 4 and skips the score table. Otherwise, campaign games show the
    /// win (35/34) or loss (37/36) element and other games show 32/30. UpdateStatistic gets 1 for a
    /// win and 2 for a loss.
    /// </summary>
    public override void EndGame(bool isPlayerWon)
    {
        _isGameEnd = true;

        if (GamePlayOptions.isCampaignGame && GUIManagerMainScene.GetCampaignLevel() == 31)
        {
            ActivateMenu(4);
        }
        else
        {
            if (_gameType == 0)
            {
                ActivateMenu(2);

                Active.SetRecursive(GetElement(32), !GamePlayOptions.isCampaignGame);
                Active.SetRecursive(GetElement(33), false);

                Active.SetRecursive(GetElement(35), GamePlayOptions.isCampaignGame && isPlayerWon);
                Active.SetRecursive(GetElement(37), GamePlayOptions.isCampaignGame && !isPlayerWon);
            }
            else
            {
                ActivateMenu(1);

                Active.SetRecursive(GetElement(30), !GamePlayOptions.isCampaignGame);
                Active.SetRecursive(GetElement(31), false);
                Active.SetRecursive(GetElement(34), GamePlayOptions.isCampaignGame && isPlayerWon);
                Active.SetRecursive(GetElement(36), GamePlayOptions.isCampaignGame && !isPlayerWon);
            }

            GUIManagerGame self = this;
            self.UpdateStatistic(!isPlayerWon ? 2 : 1);
        }
    }

    /// <summary>
    /// Selection sort, descending by points, that swaps names in step, in place, so the caller's
    /// arrays are reordered. Example: points [3,7,5] become [7,3,5] after i=0 and [7,5,3] after
    /// i=1. With the strict comparison, equal scores keep the earliest entry first. Arrays of
    /// length 0 or 1 are left as they are. Every index of names is also read from points.
    /// </summary>
    private static void SortStatistic(string[] names, int[] points)
    {
        int i = 0;

        while (i < checked(UnityScript.Lang.Extensions.get_length((System.Array)names) - 1))
        {
            int j = i;
            int k;

            for (k = checked(i + 1); k < UnityScript.Lang.Extensions.get_length((System.Array)names); k = checked(k + 1))
            {
                if (points[k] > points[j])
                {
                    j = k;
                }
            }

            int num1 = points[i];

            points[i] = points[j];

            points[j] = num1;

            string str1 = names[i];

            names[i] = names[j];

            names[j] = str1;

            i = checked(i + 1);
        }
    }

    /// <summary>
    /// The argument is 0 for pause, 1 for a win and 2 for a loss. It picks a 512x96 region of the
    /// picture's texture; other values leave the picture unchanged.
    /// </summary>
    private void UpdateStatistic(int isPlayerWon)
    {
        int i;
        i = default(int);

        string buf = string.Empty;

        zaltaLinPictire resultPicture = null;

        if (_gameType == 0)
        {
            string[] players = GameSingleton.GetPlayers();

            int[] frags = GameSingleton.GetFrags();

            SortStatistic(players, frags);

            zaltaLinLabel namesLabel = (zaltaLinLabel)GetElement(52);

            zaltaLinLabel fragsLabel = (zaltaLinLabel)GetElement(53);

            string buf2 = string.Empty;

            i = 0;

            while (i < UnityScript.Lang.Extensions.get_length((System.Array)players))
            {
                // Rank 1 is written as " 1" and later ranks without padding, giving " 1. A\n2.
                // B\n".
                buf = RuntimeServices.op_Addition(buf, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(i != 0 ? checked(i + 1).ToString() : " 1", ". "), players[i]), "\n"));

                // Frags are padded to two digits, so 5 shows as " 05".
                buf2 = RuntimeServices.op_Addition(buf2, RuntimeServices.op_Addition(RuntimeServices.op_Addition(" ", frags[i].ToString("00")), "\n"));

                i = checked(i+1);
            }

            resultPicture = (zaltaLinPictire)GetElement(56);

            switch (isPlayerWon)
            {
                case 0:

                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)384, (float)512, (float)96));

                    break;
                
                case 1:

                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)288, (float)512, (float)96));
                
                    break;

                case 2:
                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)192, (float)512, (float)96));

                    break;

                default:

                    break;
            }

            namesLabel.SetText(buf);
            fragsLabel.SetText(buf2);
        }
        else
        {
            // Teams are identified as 1 and -1, the same values ChangeTeam assigns to
            // playerTeamNumber.
            string[] playersTeam1 = GameSingleton.GetPlayers(1);
            int[] fragsTeam1 = GameSingleton.GetFrags(1);
            SortStatistic(playersTeam1, fragsTeam1);

            string[] playersTeam2 = GameSingleton.GetPlayers(-1);
            int[] fragsTeam2 = GameSingleton.GetFrags(-1);
            SortStatistic(playersTeam2, fragsTeam2);

            zaltaLinLabel team1Label = (zaltaLinLabel)GetElement(50);
            zaltaLinLabel team2Label = (zaltaLinLabel)GetElement(51);
            zaltaLinLabel team1FragsLabel = (zaltaLinLabel)GetElement(54);
            zaltaLinLabel team2FragsLabel = (zaltaLinLabel)GetElement(55);

            resultPicture = (zaltaLinPictire)GetElement(57);

            switch (isPlayerWon)
            {
                case 0:

                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)384, (float)512, (float)96));

                    break;

                case 1:

                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)96, (float)512, (float)96));

                    break;

                case 2:

                    resultPicture.SetUV(new UnityEngine.Rect((float)512, (float)0, (float)512, (float)96));

                    break;

                default:

                    break;
            }

            team1Label.height = 50;
            team2Label.height = 50;

            // Team totals use "000" unless the mode is team deathmatch, where " 00" keeps a
            // literal space; 7 shows as "007" or " 07".
            team1FragsLabel.SetText(GameSingleton.GetTeamFrags(1).ToString(_gameType != 1 ? "000" : " 00"));
            team2FragsLabel.SetText(GameSingleton.GetTeamFrags(-1).ToString(_gameType != 1 ? "000" : " 00"));

            i = 0;

            while (i < UnityScript.Lang.Extensions.get_length((System.Array)playersTeam1))
            {
                buf = RuntimeServices.op_Addition(buf, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(i != 0 ? checked(i+1).ToString() : " 1", ". "), playersTeam1[i]), "\n"));

                i = checked(i+1);
            }

            team1Label.SetText(buf);

            buf = string.Empty;

            i = 0;

            while (i < UnityScript.Lang.Extensions.get_length((System.Array)playersTeam2))
            {
                buf = RuntimeServices.op_Addition(buf, RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(i != 0 ? checked(i+1).ToString() : " 1", ". "), playersTeam2[i]), "\n"));

                i = checked(i+1);
            }

            team2Label.SetText(buf);

            // For a player on team -1, the two team panels (the labels' grandparents) are placed
            // at x 3.7 and -3.7; otherwise both are set to x 0.
            if (GamePlayOptions.playerTeamNumber < 0)
            {
                float x1 = 3.7f;

                Vector3 localPos1 = team1Label.transform.parent.parent.localPosition;

                localPos1.x = x1;

                team1Label.transform.parent.parent.localPosition = localPos1;

                float x2 = -3.7f;

                Vector3 localPos2 = team2Label.transform.parent.parent.localPosition;

                localPos2.x = x2;

                team2Label.transform.parent.parent.localPosition = localPos2;
            }
            else
            {
                float x3 = 0;

                Vector3 localPos3 = team2Label.transform.parent.parent.localPosition;

                localPos3.x = x3;

                team2Label.transform.parent.parent.localPosition = localPos3;

                float x4 = x3;

                Vector3 localPos4 = team1Label.transform.parent.parent.localPosition;

                localPos4.x = x4;

                team1Label.transform.parent.parent.localPosition = localPos4;
            }
        }
    }

    public override void Render(float deltaTime)
    {
        GUIManagerGame self = this;

        // Network games leave warm-up without a click on this side, so the countdown starts here
        // exactly once, guarded by _isStarted.
        if (!NetworkOptions.inWarmUp && !_isStarted)
        {
            _isStarted = true;
            StartCoroutine_Auto(self.ActivateCountDown());
        }

        base.Render(deltaTime);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts only when element 5 is absent or inactive and elements 28 and 3 are
            // inactive. It sends the button ids: 21 to leave after the game ends, 20 to resume
            // while paused and 10 to pause.
            if ((!(bool)GetElement(5) || !((Component)GetElement(5)).gameObject.active) && !((Component)GetElement(28)).gameObject.active && !((Component)GetElement(3)).gameObject.active)
            {
                if (_isGameEnd)
                {
                    Click(21);
                }
                else
                {
                    if (_isPause)
                    {
                        Click(20);
                    }
                    else
                    {
                        Click(10);
                    }
                }
            }
        }
    }

    /// <summary>
    /// After the start, the setup elements 11 to 13 are hidden and element 14 is shown if present;
    /// before the start, 14 is hidden. Clients never see 12, and games of type 0 never see 11.
    /// </summary>
    private void ActivateGameMenu()
    {
        ActivateMenu(0);

        if (_isStarted)
        {
            Active.Set(GetElement(11), false);

            Active.Set(GetElement(12), false);

            zaltaLinElement readyElement = GetElement(14);
            if ((bool)readyElement) Active.Set(readyElement, true);

            Active.Set(GetElement(13), false);
        }
        else
        {
            Active.Set(GetElement(14), false);
        }

        if (_netType == 2)
        {
            Active.Set(GetElement(12), false);
        }

        if (_gameType == 0)
        {
            Active.Set(GetElement(11), false);
        }
    }

    /// <summary>
    /// Shows menu 5 for three seconds. Network games pause here and DeactivateCountDown resumes
    /// them. Offline games were paused by InitElements, and the closing ResumeGame unpauses them.
    /// </summary>
    System.Collections.IEnumerator ActivateCountDown()
    {
        print("countdown");

        ActivateMenu(5);

        if (_netType != 0)
        {
            _pauseManagerScript.PauseGame();
        }

        yield return new WaitForSeconds(3f);

        DeactivateCountDown();
    }

    private void ActivateLoading()
    {
        ActivateMenu(28);
    }

    /// <summary>
    /// Online, the pause manager is resumed here and ResumeGame brings the joysticks back; offline,
    /// ResumeGame does the unpausing.
    /// </summary>
    private void DeactivateCountDown()
    {
        if (_netType != 0)
        {
            _pauseManagerScript.ResumeGame();
        }

        StartCoroutine_Auto(ResumeGame());
    }

    /// <summary>
    /// Opens menu 3 on the current hint page, which is 0 unless paging has changed it.
    /// </summary>
    private void ActivateHintMenu()
    {
        GUIManagerGame self = this;

        ActivateMenu(3);

        self.UpdateHint();
    }

    /// <summary>
    /// Example with 3 hints: page 0 hides prev and shows next, page 1 shows both, page 2 hides
    /// next. Element 666 gets one texture region on the first page and another on every later page.
    /// </summary>
    private void UpdateHint()
    {
        zaltaLinHintIcon icon = (zaltaLinHintIcon)GetElement(61);

        zaltaLinLabel caption = (zaltaLinLabel)GetElement(60);

        zaltaLinLabel content = (zaltaLinLabel)GetElement(64);

        icon.SetIcon(CampaignHints.GetHintIconId(levelNumber, _currentHintId));

        caption.SetText(CampaignHints.GetHintCaption(levelNumber, _currentHintId));

        content.SetText(CampaignHints.GetHintContent(levelNumber, _currentHintId));

        zaltaLinButtonColor prevButton = (zaltaLinButtonColor)GetElement(63);

        zaltaLinButtonColor nextButton = (zaltaLinButtonColor)GetElement(62);

        if (_currentHintId <= 0)
        {
            Active.Set(prevButton, false);
        }
        else
        {
            Active.Set(prevButton, true);
        }

        if (_currentHintId >= checked(CampaignHints.GetLevelHintCount(levelNumber)-1))
        {
            Active.Set(nextButton, false);
        }
        else
        {
            Active.Set(nextButton, true);
        }

        zaltaLinPictire hintPicture = (zaltaLinPictire)GetElement(666);

        if (_currentHintId == 0)
        {
            hintPicture.SetUV(new UnityEngine.Rect((float)674, (float)468, (float)266, (float)44));
        }
        else
        {
            hintPicture.SetUV(new UnityEngine.Rect((float)674, (float)424, (float)266, (float)44));
        }
    }

    /// <summary>
    /// No bounds check here; the next button is hidden on the last page, so clicks cannot pass the
    /// end.
    /// </summary>
    private void ShowNextHint()
    {
        GUIManagerGame self = this;

        _currentHintId = checked(_currentHintId+1);

        self.UpdateHint();
    }

    /// <summary>
    /// Likewise relies on the prev button being hidden on page 0.
    /// </summary>
    private void ShowPrevHint()
    {
        GUIManagerGame self = this;

        _currentHintId = checked(_currentHintId-1);

        self.UpdateHint();
    }

    public override void Main()
    {
    }
}
