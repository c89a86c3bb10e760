using UnityEngine;

/// <summary>
/// Moves transform.localPosition from start to end over duration seconds of game time, once per
/// Play.
/// </summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 start;
	public Vector3 end;
	public float duration = 0.5f;

	float elapsed;
	bool playing;

	public void Play()
	{
		elapsed = 0f;
		playing = true;
		transform.localPosition = start;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		elapsed += Time.deltaTime;
		playing = elapsed < duration;
		transform.localPosition = Vector3.Lerp(start, end, playing ? elapsed / duration : 1f);
	}
}
