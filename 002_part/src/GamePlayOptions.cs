/*
 * Keeps the game's settings and per-match state in static fields so any script can read them
 * without a reference, and uses one persistent instance to set them up. The first Awake marks an
 * instance as existing, keeps it across scene loads, creates the DatabaseInterface, copies its UID
 * into deviceID and fills the bot name tables and the eight-slot per-weapon tables, while any
 * later instance destroys its own GameObject. Campaign progress is read and raised through
 * PlayerPrefsAM under PROGRESS_KEY and saved when the application quits. Two string handlers react
 * to "true"/"false" messages by muting or restoring menu music, restarting audio, or disconnecting
 * from a network game.
 */
using UnityEngine;

/// <summary>
/// Game play options. Singleton instance for saving all parameters.
/// </summary>
[System.Serializable]
public class GamePlayOptions : MonoBehaviour {

    public GUIManagerMainScene menuSound;
    public zaltaLinSliderDiscret musicSliderComp;

    #region Game parameters standard

    /// <summary>
    /// When true, GetCampaignLastLevel reports 32 and ignores the saved progress.
    /// </summary>
    public static bool unLockCampaign;
    /// <summary>
    /// Copied from DatabaseInterface.UID in the first Awake, so it is null until then.
    /// </summary>
    public static string deviceID; //id of this device

    public static int currentGamePoints;

    /// <summary>
    /// Created once, in the first Awake that runs.
    /// </summary>
    public static DatabaseInterface database;

    /// <summary>
    /// Guard set by the first Awake and never cleared here, so every later instance destroys
    /// itself, even after the first one is gone.
    /// </summary>
    public static bool myInstanceAlreadyExist=false;
    public static GameObject currentBonusPrefab;

    //current game description
    public static bool isCampaignGame;
    public static float gameTimeAmount;

    public static int currentCampaignLevelNumber;

    public static int easyBotsInLevel;
    public static int mediumBotsInLevel;
    public static int hardBotsInLevel;
    public static int redBotsInLevel;

    public static string[] botsNamesInLevel;

    public static string[] botsEasyNamesArray;
    public static string[] botsMediumNamesArray;
    public static string[] botsHardNamesArray;

    public static bool isDominationGame = false;
	public static bool isTeamDeathmatch = false;

    public static SimpleDictionary commonDict;
    public static SimpleDictionary playerDict;
    public static float minHeightOnOneLevelByY = 0.5f;

    public static float radiusOfDominationpointsOwningZone = 5.5f;

    public static int currentPlayersAmount = 5;
    public static int currentMaximumPlayers = 4;
    public static int countOfFragsToEndLevel = 5;
    public static float targetDominationPoints = 100;
	
	#endregion


    #region Game parameters defining

    //damage max & min for weapons (note: 0 index in weapon number)
    //                           | Str | Pomp | Mach | BFG  | Short | Roc | Laser
    public static float[] WeaponsDamagesMax;
    /// <summary>
    /// Like the other per-weapon tables, this stays null until the first Awake fills it, then holds
    /// 8 entries indexed by weapon number 0 to 7.
    /// </summary>
    public static float[] WeaponsDamagesMin;

    //delta time for weapons shooting (in seconds) (note: 0 index in weapon number)
    //                                | Str | Pomp | Mach | BFG | Short | Roc | Laser
    public static float[] WeaponsShootDelay;
    public static int[] WeaponsAmmoMax;
    public static float[] BulletsVelocitys;
    public static float[] BulletsLifeTime;

    public static int[] AmountOfAddedAmmo;
    public static int[] AmountAmmoInWeapon;

    //rating of all weapons power
    //                  | Str | Pomp | Mach | BFG | Short | Roc | Laser
    public static float[] WeaponPower;

    //respawn time for weapon
    //                         | Str | Pomp | Mach | BFG | Short | Roc | Laser
    public static float[] RespawnTimeForWeapon;
    public static float[] RespawnTimeForAmmo;

    public static int playerTeamNumber = 1;
    /// <summary>
    /// GetCampaignLastLevel returns the literal 32 when the campaign is unlocked and does not read
    /// this field, so changing this count does not change that value.
    /// </summary>
    public static int levelsInCampaign = 32;

    public static float playerMovementSpeed = 8;
    public static float autoAimRadius = 15;
    public static float RadiusForWeapons = 8;

    //параметры для плазменного выстрела(начальный и конечный радиус подсвечивания)
    public static float PlasmaRadiusStart = 5.0F;
    public static float PlasmaRadiusEnd = 60;
    public static float PlasmaAnimationDelay = 0.7F;

    //параметры для гранатомекта
    public static float grenadeShotR = 8;
    /// <summary>
    /// grenadeShotR and grenadeShotr, like acidShotR and acidShotr, are separate fields whose names
    /// differ only in letter case.
    /// </summary>
    public static float grenadeShotr = 5;
    public static float acidShotR = 8;
    public static float acidShotr = 5;
    public static float grenadeShotDeltaTime = 0.3F;
    public static float acidShotDeltaTime = 0.3F;
    public static float grenadeShotH = 2;
    public static float acidShotH = 2;

    //дальность разных видов взрывов
    public static float grenadeBigRadius = 3.5F;
    public static float grenadeMiddleRadius = 2.2F;
    public static float grenadeSmallRadius = 1.5F;

    //урон разных видов взрывов
    public static float grenadeBigDamage = 70;
    public static float grenadeMiddleDamage = 40;
    public static float grenadeSmallDamage = 15;

    //параметры для ракет
    public static float rocketBigRadius = 3;
    public static float rocketSmallRadius = 2;
    public static float acidDamageRadius = 3;

    //параметры для тарана
    public static float taranApplyTimer = 1;
    public static float taranRadius = 2;
    public static float taranDamage = 50;

    //переменные box-а
    public static float QuadTimeInterval = 20F;
    public static float TaranTimeInterval = 20F;
    public static float InvulTimeInterval = 20F;
    
    public static float QuadRespawnTime = 60F;
    public static float InvulRespawnTime = 60F;
    public static float TaranRespawnTime = 60F;

    //length of disapearing sound
    public static float BonusesDisapSoundLength = 5.0F;

    public static int HealthAmount = 30;
    public static int ArmorAmount = 30;

    //defaul Bots parameters
    public static float angleForEasyBot = 30;
    public static float angleForMediumBot = 10;

    public static float taranSearchEnemyRadius = 30;
    public static float radiusForEasyBot = 15;
    public static float radiusForMediumBot = 30;

    public static float BotMoveSpeed = 5;

    public static float DamageAbsorbForHardBot = 0.7F;
    public static float DamageAbsorbForMediumBot = 0.85f;


    //параметры для боевых роботов
    public static float StraifRadiusForHardBot = 1.0f;
    public static float StraifFrequencyForHardBot = 8.0f;
    public static float EasyBotTimeToSearchEnemy = 3.0f;
    public static float MediumBotDistanceToSearch = 20.0f;

    //коэффициенты для просмотра безопасных и "хороших" точек
    public static float AIKoefQuad = 4.0f;
    public static float AIKoefInvul = 4.0f;
    public static float AIKoefTaran = 4.0f;
    public static float AIKoefHealth = 3.0f;
    public static float AIKoefArmor = 1.0f;
    public static float AIK1Weapon = 0.5f;
    public static float AIK2Weapon = 0.5f;

    public static float deletionForRespawnRadius = 12f;

    public static float RespawnTimeForBalls = 2F;
    public static float RespawnTimeForHealth = 30F;
    public static float RespawnTimeForArmor = 30F;



    #endregion

	#region SAVE/LOAD KEYS

	/// <summary>
	/// Storage key for campaign progress; changing this string makes progress already saved under
	/// the old key unreadable, and GetCampaignLastLevel then returns 0.
	/// </summary>
	public static string PROGRESS_KEY= "am_iw_campaign_progress";



	//save progress in campaign mode
	public static void IncreaseCampaignLevel()
	{
		// Reads through GetCampaignLastLevel, so a stored 4 becomes 5, but while unLockCampaign is
		// true the value written is always 33; nothing here caps it at levelsInCampaign.
		int increasedProgress = GetCampaignLastLevel() + 1;
		PlayerPrefsAM.SetInt( PROGRESS_KEY, increasedProgress );


	}
	//load progress
	public static int GetCampaignLastLevel()
	{
        // ulock all campaign levels for test
        if (unLockCampaign == true)            
            return 32;
		// Returns 0 when no progress has been stored yet.
		return PlayerPrefsAM.GetInt( PROGRESS_KEY, 0 );
	}
	
	#endregion


    /// <summary>
    /// On the first instance, sets up the shared state; on any later one, schedules its own
    /// GameObject for destruction and leaves the static tables untouched, because all
    /// initialisation sits inside the else branch.
    /// </summary>
    public virtual void Awake() {
        // check current instance
        if (myInstanceAlreadyExist==true)
            Destroy( this.gameObject );
        else
        {
            // The flag is set before anything else, so an instance created while this one is still
            // setting up is treated as a duplicate.
            myInstanceAlreadyExist = true;
            // Keeps this object alive across scene loads, so the same instance stays in place to
            // receive the messages and the quit callback below.
            DontDestroyOnLoad(this);

            database = new DatabaseInterface();
            deviceID = DatabaseInterface.UID;
        
        //init arrays
        GamePlayOptions.botsEasyNamesArray = new string[10];
        GamePlayOptions.botsEasyNamesArray[(0)] = "Newbie";
        GamePlayOptions.botsEasyNamesArray[(1)] = "Rookie";
        GamePlayOptions.botsEasyNamesArray[(2)] = "Looser";
        GamePlayOptions.botsEasyNamesArray[(3)] = "Hamster";
        GamePlayOptions.botsEasyNamesArray[(4)] = "Slicky";
        GamePlayOptions.botsEasyNamesArray[(5)] = "Imp";
        GamePlayOptions.botsEasyNamesArray[(6)] = "Redneck";
        GamePlayOptions.botsEasyNamesArray[(7)] = "Sonny";
        GamePlayOptions.botsEasyNamesArray[(8)] = "John Smith";
        GamePlayOptions.botsEasyNamesArray[(9)] = "Dummy";

        GamePlayOptions.botsMediumNamesArray = new string[10];
        GamePlayOptions.botsMediumNamesArray[(0)] = "Quicksilver";
        GamePlayOptions.botsMediumNamesArray[(1)] = "Gunslinger";
        GamePlayOptions.botsMediumNamesArray[(2)] = "Headshot";
        GamePlayOptions.botsMediumNamesArray[(3)] = "Wolfhound";
        GamePlayOptions.botsMediumNamesArray[(4)] = "ShadowBlade";
        GamePlayOptions.botsMediumNamesArray[(5)] = "RollingRam";
        GamePlayOptions.botsMediumNamesArray[(6)] = "Firestarter";
        GamePlayOptions.botsMediumNamesArray[(7)] = "Berserker";
        GamePlayOptions.botsMediumNamesArray[(8)] = "BomberMan";
        GamePlayOptions.botsMediumNamesArray[(9)] = "Terrorist";

        GamePlayOptions.botsHardNamesArray = new string[10];
        GamePlayOptions.botsHardNamesArray[(0)] = "Destroyer";
        GamePlayOptions.botsHardNamesArray[(1)] = "Eradicator";
        GamePlayOptions.botsHardNamesArray[(2)] = "Panisher";
        GamePlayOptions.botsHardNamesArray[(3)] = "Devastator";
        GamePlayOptions.botsHardNamesArray[(4)] = "Alpha-man";
        GamePlayOptions.botsHardNamesArray[(5)] = "Assassin";
        GamePlayOptions.botsHardNamesArray[(6)] = "Demolisher";
        GamePlayOptions.botsHardNamesArray[(7)] = "CrazyTank";
        GamePlayOptions.botsHardNamesArray[(8)] = "Psycho";
        GamePlayOptions.botsHardNamesArray[(9)] = "Terminator";

        // Index 0 is never assigned, so the power rating of weapon 0 stays 0.
        GamePlayOptions.WeaponPower = new float[8];
        GamePlayOptions.WeaponPower[1] = 2.0f;
        GamePlayOptions.WeaponPower[2] = 3.0f;
        GamePlayOptions.WeaponPower[3] = 3.0f;
        GamePlayOptions.WeaponPower[4] = 5.0f;
        GamePlayOptions.WeaponPower[5] = 3.0f;
        GamePlayOptions.WeaponPower[6] = 5.0f;
        GamePlayOptions.WeaponPower[7] = 7.0f;

        // Both damage tables set all 8 slots; slot 5 is 0 in each.
        GamePlayOptions.WeaponsDamagesMax = new float[8];
        GamePlayOptions.WeaponsDamagesMax[0] = 7.0f;
        GamePlayOptions.WeaponsDamagesMax[1] = 5.0f;
        GamePlayOptions.WeaponsDamagesMax[2] = 10.0f;
        GamePlayOptions.WeaponsDamagesMax[3] = 100.0f;
        GamePlayOptions.WeaponsDamagesMax[4] = 50.0f;
        GamePlayOptions.WeaponsDamagesMax[5] = 0;
        GamePlayOptions.WeaponsDamagesMax[6] = 20.0f;
        GamePlayOptions.WeaponsDamagesMax[7] = 150.0f;
        GamePlayOptions.WeaponsDamagesMin = new float[8];
        GamePlayOptions.WeaponsDamagesMin[0] = 7.0f;
        GamePlayOptions.WeaponsDamagesMin[1] = 8.0f;
        GamePlayOptions.WeaponsDamagesMin[2] = 10.0f;
        GamePlayOptions.WeaponsDamagesMin[3] = 40.0f;
        GamePlayOptions.WeaponsDamagesMin[4] = 50.0f;
        GamePlayOptions.WeaponsDamagesMin[5] = 0;
        GamePlayOptions.WeaponsDamagesMin[6] = 20.0f;
        GamePlayOptions.WeaponsDamagesMin[7] = 150.0f;

        GamePlayOptions.WeaponsShootDelay = new float[8];
        GamePlayOptions.WeaponsShootDelay[0] = 0.3f;
        GamePlayOptions.WeaponsShootDelay[1] = 0.5f;
        GamePlayOptions.WeaponsShootDelay[2] = 0.8f;
        GamePlayOptions.WeaponsShootDelay[3] = 0.85f;
        GamePlayOptions.WeaponsShootDelay[4] = 0.7f;
        GamePlayOptions.WeaponsShootDelay[5] = 0.3f;
        GamePlayOptions.WeaponsShootDelay[6] = 0.3f;
        GamePlayOptions.WeaponsShootDelay[7] = 0.1f;

        // Every slot gets a cap here, from 10000 for weapon 0 down to 1 for weapon 7.
        GamePlayOptions.WeaponsAmmoMax = new int[8];
        GamePlayOptions.WeaponsAmmoMax[0] = 10000;
        GamePlayOptions.WeaponsAmmoMax[1] = 200;
        GamePlayOptions.WeaponsAmmoMax[2] = 30;
        GamePlayOptions.WeaponsAmmoMax[3] = 30;
        GamePlayOptions.WeaponsAmmoMax[4] = 15;
        GamePlayOptions.WeaponsAmmoMax[5] = 30;
        GamePlayOptions.WeaponsAmmoMax[6] = 30;
        GamePlayOptions.WeaponsAmmoMax[7] = 1;

        // Slots 0 and 7 are left unassigned and so add 0 ammo.
        GamePlayOptions.AmountOfAddedAmmo = new int[8];
        GamePlayOptions.AmountOfAddedAmmo[1] = 40;
        GamePlayOptions.AmountOfAddedAmmo[2] = 10;
        GamePlayOptions.AmountOfAddedAmmo[3] = 10;
        GamePlayOptions.AmountOfAddedAmmo[4] = 5;
        GamePlayOptions.AmountOfAddedAmmo[5] = 10;
        GamePlayOptions.AmountOfAddedAmmo[6] = 10;

        // Slot 0 is left unassigned and stays 0, while slot 7 holds 1.
        GamePlayOptions.AmountAmmoInWeapon = new int[8];
        GamePlayOptions.AmountAmmoInWeapon[1] = 30;
        GamePlayOptions.AmountAmmoInWeapon[2] = 10;
        GamePlayOptions.AmountAmmoInWeapon[3] = 10;
        GamePlayOptions.AmountAmmoInWeapon[4] = 5;
        GamePlayOptions.AmountAmmoInWeapon[5] = 10;
        GamePlayOptions.AmountAmmoInWeapon[6] = 10;
        GamePlayOptions.AmountAmmoInWeapon[7] = 1;
        

        GamePlayOptions.BulletsVelocitys = new float[8];
        GamePlayOptions.BulletsVelocitys[0] = 100.0f;
        GamePlayOptions.BulletsVelocitys[1] = 150.0f;
        GamePlayOptions.BulletsVelocitys[2] = 100.0f;
        GamePlayOptions.BulletsVelocitys[3] = 50.0f;
        GamePlayOptions.BulletsVelocitys[4] = 40.0f;
        GamePlayOptions.BulletsVelocitys[5] = 20.0f;
        GamePlayOptions.BulletsVelocitys[6] = 60.0f;
        GamePlayOptions.BulletsVelocitys[7] = 10.0f;

        GamePlayOptions.BulletsLifeTime = new float[8];
        GamePlayOptions.BulletsLifeTime[0] = 3.0f;
        GamePlayOptions.BulletsLifeTime[1] = 2.0f;
        GamePlayOptions.BulletsLifeTime[2] = 3.0f;
        GamePlayOptions.BulletsLifeTime[3] = 3.0f;
        GamePlayOptions.BulletsLifeTime[4] = 3.0f;
        GamePlayOptions.BulletsLifeTime[5] = 3.0f;
        GamePlayOptions.BulletsLifeTime[6] = 3.0f;
        GamePlayOptions.BulletsLifeTime[7] = 7.0f;

        // Slot 0 stays 0; weapons 1 to 6 return after 30 seconds and weapon 7 after 60.
        GamePlayOptions.RespawnTimeForWeapon = new float[8];
        GamePlayOptions.RespawnTimeForWeapon[1] = 30;
        GamePlayOptions.RespawnTimeForWeapon[2] = 30;
        GamePlayOptions.RespawnTimeForWeapon[3] = 30;
        GamePlayOptions.RespawnTimeForWeapon[4] = 30;
        GamePlayOptions.RespawnTimeForWeapon[5] = 30;
        GamePlayOptions.RespawnTimeForWeapon[6] = 30;
        GamePlayOptions.RespawnTimeForWeapon[7] = 60;

        // Slots 0 and 7 are left unassigned, so their ammo respawn time is 0.
        GamePlayOptions.RespawnTimeForAmmo = new float[8];
        GamePlayOptions.RespawnTimeForAmmo[1] = 15;
        GamePlayOptions.RespawnTimeForAmmo[2] = 15;
        GamePlayOptions.RespawnTimeForAmmo[3] = 15;
        GamePlayOptions.RespawnTimeForAmmo[4] = 15;
        GamePlayOptions.RespawnTimeForAmmo[5] = 15;
        GamePlayOptions.RespawnTimeForAmmo[6] = 15;
        }
	}
    

    /// <summary>
    /// Any message other than the exact string "true" counts as false and restores music, taking
    /// the volume from GUIManagerMainScene.GetMusicValue; both menuSound and musicSliderComp must
    /// be assigned, since neither is checked here.
    /// </summary>
    public virtual void iPodIsPlayingAction(string message) {
        Debug.Log("In iPodIsPlayingAction, message="+message);
        if (message == "true") {
            // Muting sets the volume to 0 rather than stopping playback, and disabling the slider
            // keeps the player from raising it again while the message stands.
            menuSound.audio.volume = 0.0f;
            musicSliderComp.setWorkingTo(false);
        }
        else {
            menuSound.audio.volume=GUIManagerMainScene.GetMusicValue();
			musicSliderComp.setWorkingTo(true);
        }
        Debug.Log("In iPodIsPlayingAction end");
    }

    public virtual void ActiveMSG(string message) {
        if (message == "true") {
            Debug.Log("Resume sound :" + message);
            // menuSound is checked before use here, so this branch also works in scenes where it
            // is not assigned.
            if (menuSound) menuSound._audio.Play();
            // FindObjectOfType returns only the first active SetMusicValue it finds, so at most
            // one such audio source is restarted.
            SetMusicValue PlayerSphereComponent = (SetMusicValue)FindObjectOfType(typeof(SetMusicValue));
            if (PlayerSphereComponent) PlayerSphereComponent.audio.Play();
        }
        else if (message == "false") {
            // A "false" message ends any running network game through the first UDPConnectionGUI
            // found; any string other than "true" or "false" is ignored.
            UDPConnectionGUI gui=(UDPConnectionGUI)FindObjectOfType(typeof(UDPConnectionGUI));
            if (gui) {
                gui.DisconnectFromGame();
            }
        }
    }


	public virtual void OnApplicationQuit() {
		// Progress written by IncreaseCampaignLevel is flushed here when the application quits.
		PlayerPrefsAM.Save();
	}
}
