/*
 * Burning-fuse effect over a row of wire voxels. LitIt starts a countdown, and each frame the fire
 * moves along the voxels from index 0 upward, hiding those at or before it. TimeIsUp reports when
 * the countdown is over, and Reset shows every voxel again and hides the fire.
 */
using UnityEngine;

public class WireSect : MonoBehaviour
{
	public GameObject[] wireVoxels;

	public GameObject fireObj;

	private float timeLeft;

	private float maxTime = 6f;

	private bool isLit;

	private void Awake()
	{
		fireObj.SetActive(value: false);
	}

	public void LitIt(float countdownTime)
	{
		timeLeft = countdownTime;
		maxTime = countdownTime;
		isLit = true;
		fireObj.SetActive(value: true);
		fireObj.transform.position = wireVoxels[wireVoxels.Length - 1].transform.position;
	}

	internal bool TimeIsUp()
	{
		return timeLeft <= 0f;
	}

	private void Update()
	{
		if (!isLit)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		float progress = 1f - timeLeft / maxTime;
		// Example: with 10 voxels and a 6-second countdown, progress is 0.5 after 3 s. The fire
		// then sits on voxel 5, and voxels 6 to 9 remain visible.
		int fireIndex = Mathf.RoundToInt(wireVoxels.Length * progress);
		fireIndex = Mathf.Clamp(fireIndex, 0, wireVoxels.Length - 1);
		for (int i = 0; i < wireVoxels.Length; i++)
		{
			wireVoxels[i].SetActive(fireIndex < i);
		}
		fireObj.transform.position = wireVoxels[fireIndex].transform.position;
	}

	internal void Reset()
	{
		isLit = false;
		for (int i = 0; i < wireVoxels.Length; i++)
		{
			wireVoxels[i].SetActive(value: true);
		}
		fireObj.SetActive(value: false);
	}

	internal bool IsLit()
	{
		return isLit;
	}
}
