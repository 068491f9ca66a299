/*
 * Makes this object trail target in X and Y, easing each axis separately with Mathf.SmoothDamp
 * over about smoothTime seconds and leaving Z unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFollow2D : MonoBehaviour 
{
	public Transform target;
	public float smoothTime = 0.3F;
	private Transform thisTransform;
	/// <summary>
	/// Per-axis speeds that SmoothDamp carries between frames; they must persist for the motion to
	/// stay smooth.
	/// </summary>
	private Vector2 velocity;
	
	public virtual void  Start (){
		thisTransform = transform;
	}
	
	public virtual void  Update (){
		float newPositionX = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
		Vector3 tempVariable;
			tempVariable = thisTransform.position;
			tempVariable.x = newPositionX;
			thisTransform.position = tempVariable;
		float newPositionY = Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime);
		Vector3 tempVariable2;
			tempVariable2 = thisTransform.position;
			tempVariable2.y = newPositionY;
			thisTransform.position = tempVariable2;
	}
}
