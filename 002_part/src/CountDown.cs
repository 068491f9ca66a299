/*
 * Runs three one-second phases, each fading the sprite out while its scale grows from 1 to 9, and
 * moves its frame rect 48 pixels right at each phase boundary; the object is destroyed when the
 * third phase ends.
 */
using System;
using UnityEngine;

[Serializable]
public class CountDown : MonoBehaviour
{
	private int counter = 2;
	private float time = 1.0F;
	private zaltaLinPictire _pict;
	private float _mul;
	
	virtual public void Start ()
	{
		_pict = (zaltaLinPictire)GetComponent(typeof(zaltaLinPictire));
		_mul = 1.0f / time;
	}
	
	virtual public void Update ()
	{
		if (time <= 0) {
			time += 1.0f;
			counter--;
			_pict.SetUV(new Rect(832+48*(2-counter),176,48,48));
		}

		if (counter < 0)
			Destroy(gameObject);
		time -= Time.deltaTime;
		_pict.SetColor(new Color(1,1,1, time*_mul));
		transform.localScale = new Vector3(9.0f-time*8.0f, 9.0f-time*8.0f, 1.0f);

	}
}
