/*
 * Counts time down each frame, fading a zaltaLinPictire's alpha from 1 toward 0 and growing scale
 * toward 9, then destroys the object.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public class FadeOut : MonoBehaviour
{
	public float time = 3;

	private zaltaLinPictire _pict;
	private float _mul;

	public void Start()
	{
		_pict = (zaltaLinPictire)GetComponent(typeof(zaltaLinPictire));
		_mul = 1f / time;
	}
	
	public void Update()
	{
		
		if (time <= 0)
			Destroy(gameObject);
		time -= Time.deltaTime;
		_pict.SetColor(new Color(1,1,1, time * _mul));
		transform.localScale = new Vector3(9 - time * 8, 9 - time * 8, 1);
	}
}
