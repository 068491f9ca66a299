/*
 * Shows the name of the scene's JoystickRotate1 target in a green zaltaLinLabel that follows the
 * target on screen, and clears it when there is no target.
 */
using UnityEngine;

[System.Serializable]
public class TargetName : MonoBehaviour {
	
	private zaltaLinLabel _guiLabel;
	private JoystickRotate1 _rotateJoystick;
	private Transform _oldTarget;

	public virtual void Start () {
		_guiLabel = (zaltaLinLabel) GetComponent(typeof(zaltaLinLabel));
		_guiLabel.SetText("");
	}

	public virtual void LateUpdate () {
		// Looked up lazily and retried every frame until one exists.
		if( !_rotateJoystick ) {
			_rotateJoystick = (JoystickRotate1) FindObjectOfType(typeof(JoystickRotate1));
			if( !_rotateJoystick )
				return;
		}
		if( _oldTarget != _rotateJoystick.currentTarget ) {
			_oldTarget = _rotateJoystick.currentTarget;
		}

		if( !_oldTarget ) {
			_guiLabel.SetText( "" );
		} else {
			_guiLabel.SetText(_oldTarget.name, new Color(0.5176471f, 1, 0.3137255f), false);
			// Projects a point 0.3 above and 1 further along z from the target to screen pixels,
			// moves the origin to screen centre, then scales to label units.
			transform.localPosition = ( Camera.main.WorldToScreenPoint(_oldTarget.position + new Vector3(0, 0.3f, 1)) - 0.5f*new Vector3( zaltaLinManager.SCREEN_WIDTH, zaltaLinManager.SCREEN_HEIGHT ) )* zaltaLinManager.PIXEL_SIZE * zaltaLinManager.iPhoneMul;
			var localPosition = transform.localPosition;
			localPosition.z = 0;
			// Centres the label horizontally on that point.
			localPosition.x = localPosition.x - _guiLabel.GetCenterX()*zaltaLinManager.PIXEL_SIZE;
			transform.localPosition = localPosition;
		}
	}
}
