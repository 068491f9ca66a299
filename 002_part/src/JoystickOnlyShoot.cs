/*
 * A fire button that starts the player weapon's ShootForAccel coroutine while a touch lies in a
 * fixed 100-pixel square, at most once per shootTimeDelta seconds.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
[Serializable]
public class JoystickOnlyShoot : MonoBehaviour {
    private GUITexture gui;
    private float tapRadius;
    private Vector2 guiCenter;
    private float timeDelta;
    private Rect defaultRect;
    public WeaponScript playerWeapon;
    public float shootTimeDelta;

    public JoystickOnlyShoot() {
        shootTimeDelta = 0.3f;
    }

    public virtual void Start() {
        timeDelta = 0f;
        defaultRect = new Rect(380f, 0f, 100f, 100f);
    }

    public virtual void Update() {
        int touchCount = Input.touchCount;
        // The countdown runs every frame and can go far negative. A shot is allowed once it is
        // below zero, and it is reset after firing. A held touch therefore fires every 0.3 s, and
        // any further touches in the same frame are ignored.
        timeDelta -= Time.deltaTime;
        if (touchCount != 0) {
            int index = 0;
            while (index < touchCount) {
                Touch touch = Input.GetTouch(index);
                if (defaultRect.Contains(touch.position) && !(timeDelta >= 0f)) {
                    playerWeapon.StartCoroutine_Auto(playerWeapon.ShootForAccel());
                    timeDelta = shootTimeDelta;
                }
                index = checked(index + 1);
            }
        }
    }
}
