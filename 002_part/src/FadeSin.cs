/*
 * Drives a zaltaLinPictire's alpha with a sine of elapsed time; Start turns period from seconds
 * into angular frequency, 2π divided by period.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

[System.Serializable]
public class FadeSin : MonoBehaviour
{
	public float period = 3;
	
	private zaltaLinPictire _pict;
	private float _time;

	public void Start()
	{
		_pict = (zaltaLinPictire)GetComponent(typeof(zaltaLinPictire));
		period = 1f / period * Mathf.PI * 2;
	}
	
	public void Update()
	{
		_time += Time.deltaTime;
		_pict.SetColor(new Color(1,1,1, Mathf.Sin(_time * period)));
	}
}
