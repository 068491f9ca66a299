/*
 * A combat control that combines a tap-to-fire touch area, keyboard and gamepad input, and
 * automatic target selection for the player's weapon. Start rescales the texture like the resize
 * component, computes its centre and finds the AI and network managers. FixedUpdate keeps
 * currentTarget set to the nearest valid enemy inside GamePlayOptions.autoAimRadius and hands it
 * to the weapon. Update fires on release of a touch that began on the texture, and maps a gamepad
 * button and the arrow keys to shooting, cycling weapons and cycling targets.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickRotate1 : MonoBehaviour {
    /// <summary>
    /// Weapon types are numbered 1 to 8, and cycling wraps between the two ends.
    /// </summary>
    private const int lastWeaponType = 8;

    public float gestureDistance;
    public WeaponScript playerWeapon;
    private float timeIntervalBetweenShots;
    public Vector2 position;
    private int lastFingerId;
    private GUITexture gui;
    private Rect defaultRect;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;
    public bool stopMoving;
    private Vector2 firstTouch;
    private AIManager AIM;
    private NetworkManager NM;
    private int autoAimRate;
    public Transform currentTarget;
    private float radiusForTargeting;
    public Transform warBall;

    public JoystickRotate1() {
        gestureDistance = 20f;
        lastFingerId = -1;
    }

    public virtual void Awake() {
        // Read in Awake so the radius is set before Start or any FixedUpdate runs.
        radiusForTargeting = GamePlayOptions.autoAimRadius;
    }

    public virtual void Start() {
        gui = (GUITexture)((Component)this).GetComponent(typeof(GUITexture));
        // Same in-place division of position and size by iPhoneMul as in the resize component; it
        // must finish before defaultRect and the centre are derived below.
        float x = gui.pixelInset.x / zaltaLinManager.iPhoneMul;
        Rect pixelInset = gui.pixelInset;
        pixelInset.x = x;
        gui.pixelInset = pixelInset;
        float y = gui.pixelInset.y / zaltaLinManager.iPhoneMul;
        Rect pixelInset3 = gui.pixelInset;
        pixelInset3.y = y;
        gui.pixelInset = pixelInset3;
        float width = gui.pixelInset.width / zaltaLinManager.iPhoneMul;
        Rect pixelInset5 = gui.pixelInset;
        pixelInset5.width = width;
        gui.pixelInset = pixelInset5;
        float height = gui.pixelInset.height / zaltaLinManager.iPhoneMul;
        Rect pixelInset7 = gui.pixelInset;
        pixelInset7.height = height;
        gui.pixelInset = pixelInset7;
        if (Application.platform == RuntimePlatform.OSXPlayer) gui.texture = null;
        defaultRect = gui.pixelInset;
        guiTouchOffset.x = defaultRect.width * 0.5f;
        guiTouchOffset.y = defaultRect.height * 0.5f;
        Vector3 position = ((Component)gui).transform.position;
        // With transform x 1.0 on a 960-pixel screen and a 64-pixel-wide scaled texture, this
        // gives 960 - 32 = 928.
        guiCenter.x = position.x * Screen.width - guiTouchOffset.x;
        guiCenter.y = position.y * Screen.height + guiTouchOffset.y;
        this.position = Vector2.zero;
        timeIntervalBetweenShots = 1f;
        // Both managers are looked up once here; FixedUpdate and ChangeTarget call one or the
        // other depending on NetworkOptions.isNetworkGame.
        AIM = (AIManager)UnityEngine.Object.FindObjectOfType(typeof(AIManager));
        NM = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
        currentTarget = null;
        autoAimRate = 0;
    }

    public virtual void Disable() {
        ((Component)this).gameObject.active = false;
    }

    public virtual void ResetJoystick() {
        // Only releases the finger; position and the texture inset are left as they are.
        lastFingerId = -1;
    }

    public virtual void setJoystickPosition(Vector2 TouchPosition) {
        position.x = (TouchPosition.x - guiCenter.x) / guiTouchOffset.x;
        position.y = (TouchPosition.y - guiCenter.y) / guiTouchOffset.y;
    }

    public virtual void FixedUpdate() {
        // Nothing is aimed until warBall is assigned.
        if (!(warBall == null)) {
            // Alternates between 0 and 1 on each physics step, so a search for a new target runs
            // only on every second step.
            autoAimRate = checked(autoAimRate + 1);
            autoAimRate %= 2;
            Transform transform = null;
            BallHealthSystem ballHealthSystem = (BallHealthSystem)(currentTarget != null ? currentTarget.gameObject.GetComponent(typeof(BallHealthSystem)) : null);
            GameObject gameObject = ballHealthSystem != null ? ballHealthSystem.bodyObject : null;
            // The target is kept while its BallHealthSystem body object stays active; once the
            // target is gone or inactive, a replacement is looked for.
            if (currentTarget == null || !gameObject.active) {
                if (autoAimRate == 0) {
                    // In domination and team deathmatch the player's team number is passed,
                    // otherwise 0; in network games players are searched through the network
                    // manager, otherwise bots through the AI manager.
                    transform = NetworkOptions.isNetworkGame ? NM.findClosestPlayerTo(((Component)warBall).transform.position, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0) : AIM.findClosestBotTo(((Component)warBall).transform.position, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0);
                    // A candidate must be strictly closer than the radius; if none qualifies, the
                    // target is cleared.
                    if (transform != null && !(Vector3.Distance(((Component)warBall).transform.position, transform.position) >= radiusForTargeting)) {
                        currentTarget = transform;
                    } else
                        currentTarget = null;
                }
            } else if (Vector3.Distance(((Component)warBall).transform.position, currentTarget.position) > radiusForTargeting) {
                // A held target that moves beyond the radius is dropped, and a new one is sought
                // on a later step.
                currentTarget = null;
            }
            // Written on every physics step, so the weapon always sees the current choice,
            // including null.
            playerWeapon.targetTransform = currentTarget;
        }
    }

    private void NextWeapon() {
        int currentType = playerWeapon.weaponType;
        int nextType;
        checked {
            // From 8 it wraps to 1. The loop skips unowned types and stops when it comes back to
            // the current one, so if only the current weapon is owned, nothing changes. For
            // example, at 7 owning types 1 and 7, type 8 is skipped and 1 is chosen.
            nextType = playerWeapon.weaponType != lastWeaponType ? playerWeapon.weaponType + 1 : 1;
            while (nextType != currentType && !playerWeapon.haveWeaponOfType(nextType))
                nextType = nextType != lastWeaponType ? nextType + 1 : 1;
        }
        if (currentType != nextType)
            playerWeapon.changeWeaponTo(nextType);
    }

    private void PrevWeapon() {
        int currentType = playerWeapon.weaponType;
        int prevType;
        checked {
            // Mirror of NextWeapon: from 1 it wraps to 8 and walks down past unowned types.
            prevType = playerWeapon.weaponType != 1 ? playerWeapon.weaponType - 1 : lastWeaponType;
            while (prevType != currentType && !playerWeapon.haveWeaponOfType(prevType))
                prevType = prevType != 1 ? prevType - 1 : lastWeaponType;
        }
        if (currentType != prevType)
            playerWeapon.changeWeaponTo(prevType);
    }

    private void ChangeTarget(bool next) {
        Transform transform = null;
        // With no target, picks the nearest enemy inside the radius at once, without waiting for
        // the FixedUpdate cadence.
        if (currentTarget == null) {
            Transform transform2 = NetworkOptions.isNetworkGame ? NM.findClosestPlayerTo(((Component)warBall).transform.position, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0) : AIM.findClosestBotTo(((Component)warBall).transform.position, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0);
            if (transform2 != null && !(Vector3.Distance(((Component)warBall).transform.position, transform2.position) >= radiusForTargeting)) {
                currentTarget = transform2;
            }
        } else {
            // With a target, asks the manager for the next or previous candidate within the radius
            // relative to the current one; if none comes back, the current target stays.
            // FixedUpdate keeps a manual choice while it stays active and in range.
            transform = ((!NetworkOptions.isNetworkGame) ? AIM.findClosestNextBot(((Component)warBall).transform.position, radiusForTargeting, currentTarget, next, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0) : NM.findClosestNextPlayer(((Component)warBall).transform.position, radiusForTargeting, currentTarget, next, (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch) ? GamePlayOptions.playerTeamNumber : 0));
            if (transform != null) {
                currentTarget = transform;
            }
        }
        playerWeapon.targetTransform = currentTarget;
    }

    private void MakeShoot() {
        // The interval timer is zeroed only when the weapon accepts the shot, so it measures time
        // since the last real shot.
        if (playerWeapon.canIShootWithInterval(timeIntervalBetweenShots)) {
            timeIntervalBetweenShots = 0f;
            playerWeapon.StartCoroutine_Auto(playerWeapon.Shoot());
        }
    }

    public virtual void Update() {
        // stopMoving skips everything here, including the shot timer, while FixedUpdate's
        // targeting keeps running.
        if (stopMoving)
            return;
        timeIntervalBetweenShots += Time.deltaTime;
        int touchCount = Input.touchCount;
        if (touchCount == 0)
            ResetJoystick();
        else {
            int index = 0;
            while (index < touchCount) {
                Touch touch = Input.GetTouch(index);
                // Capture needs the Began phase on the texture, so a finger sliding onto it from
                // elsewhere is not picked up.
                if (((GUIElement)gui).HitTest(touch.position) && (lastFingerId == -1 || lastFingerId != touch.fingerId) &&
                    touch.phase == TouchPhase.Began) {
                    lastFingerId = touch.fingerId;
                    firstTouch = touch.position;
                }
                // Release fires no matter how long the finger was held or how far it moved, then
                // frees the stick.
                if (lastFingerId == touch.fingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)) {
                    MakeShoot();
                    ResetJoystick();
                }
                index = checked(index + 1);
            }
        }
        // Button and key checks run after the touch loop on every unfrozen frame: JoystickButton0
        // fires, left and right cycle weapons, and up and down cycle targets forward or backward.
        if (Input.GetKeyDown(KeyCode.JoystickButton0))
            MakeShoot();
        if (Input.GetKeyDown(KeyCode.RightArrow))
            NextWeapon();
        if (Input.GetKeyDown(KeyCode.LeftArrow))
            PrevWeapon();
        if (Input.GetKeyDown(KeyCode.UpArrow))
            ChangeTarget(true);
        if (Input.GetKeyDown(KeyCode.DownArrow))
            ChangeTarget(false);
    }
}
