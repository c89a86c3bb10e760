using UnityEngine;

/// <summary>
/// A short scale pulse: jumps to PULSE_SCALE on Play and eases back to 1 over DURATION seconds.
/// </summary>
public class TweenScale : MonoBehaviour
{
	const float PULSE_SCALE = 1.3f, DURATION = 0.15f;

	float elapsed = DURATION;

	public void Play()
	{
		elapsed = 0f;
		SetScale();
	}

	void Update()
	{
		if (elapsed < DURATION)
		{
			elapsed += Time.deltaTime;
			SetScale();
		}
	}

	void SetScale()
	{
		float s = 1f + (PULSE_SCALE - 1f) * Mathf.Max(0f, 1f - elapsed / DURATION);
		transform.localScale = new Vector3(s, s, s);
	}
}
