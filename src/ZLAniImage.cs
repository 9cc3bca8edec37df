/*
 * Holds a sprite array and a target UI Image set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZLAniImage : MonoBehaviour
{
	public Sprite[] sprites;

	private float fram;

	public Image image;

	private void Update()
	{
	}
}
