/*
 * Fires the player's weapon when a touch lands inside this circular button, at most once per
 * shootTimeDelta seconds, and switches itself off when a JoystickMove2 or JoystickMove3 on the
 * same object is enabled.
 */
using UnityEngine;

[System.Serializable][UnityEngine.RequireComponent(typeof(GUITexture))]
public class JoystickShootAccel : MonoBehaviour {

    private GUITexture gui;
    private float tapRadius;
    private Vector2 guiCenter;        
    private float timeDelta=0;

    public WeaponScript playerWeapon;
    //timeout after player hit
    public float shootTimeDelta = 0.3f;

    public virtual void Start()
    {
        // Both components must exist on this GameObject, since their enabled flags are read
        // without a null check.
        JoystickMove2 move2Component = (JoystickMove2)GetComponent(typeof(JoystickMove2));
        JoystickMove3 move3Component = (JoystickMove3)GetComponent(typeof(JoystickMove3));
        if (move2Component.enabled || move3Component.enabled) {
            //if it is first or second joystrick then deactivate this gameobject
            this.gameObject.active = false;
            return;
        }

        timeDelta = 0;
		//take a link on gui element of this gameobject        
        gui = (GUITexture)GetComponent(typeof(GUITexture));
        Rect rect = gui.pixelInset;
        // The button is treated as a circle whose radius is half the inset width, with the same
        // radius used for the centre's y offset.
        this.tapRadius = rect.width * 0.5f;
        this.guiCenter.x = rect.x + this.tapRadius;
        this.guiCenter.y = rect.y + this.tapRadius;        
    }

    public virtual void Update() {
        int fingerCount=Input.touchCount;
        // The cooldown keeps counting down while no finger is down, so the first tap after a pause
        // fires at once.
        timeDelta -= Time.deltaTime;
        if (fingerCount != 0)
        {
            for (int i = 0; i < fingerCount; i++)
                if (!(Vector2.Distance(Input.GetTouch(i).position, this.guiCenter) > this.tapRadius))
                {
                    if (timeDelta < 0)
                    {
                        // Resetting timeDelta right after starting the coroutine means several
                        // touches inside the button in one frame still fire only once.
                        this.playerWeapon.StartCoroutine(this.playerWeapon.ShootForAccel());
                        timeDelta = shootTimeDelta;
                    }
                }
        }
    }

}
