/*
 * Pickup that drifts forward after spawning, gains an enlarged BoxCollider after 2 seconds, and
 * collects itself silently 3 seconds later. Collecting tweens it to WidgetGold's collection point
 * over half a second, then credits weaponCubeValue to WeaponCubeBank and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class WeaponCube : MonoBehaviour
{
	public ulong weaponCubeValue;

	public AudioClip audioGoldPickup;

	private TweenPosition tweenPosition;

	private bool isCollected;

	private IEnumerator floatAway;

	private void Awake()
	{
		tweenPosition = GetComponent<TweenPosition>();
	}

	private IEnumerator Start()
	{
		floatAway = FloatAway();
		StartCoroutine(floatAway);
		yield return new WaitForSeconds(2f);
		BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.size *= 10f;
		yield return new WaitForSeconds(3f);
		Collect(false);
	}

	private IEnumerator FloatAway()
	{
		float speed = Random.Range(2.5f, 6f);
		// Speed falls by 2 per second, so a starting speed between 2.5 and 6 drifts for 1.25 to 3
		// seconds.
		while (speed > 0f)
		{
			transform.position += transform.forward * speed * Time.deltaTime;
			speed -= Time.deltaTime * 2f;
			yield return 0;
		}
	}

	public void Collect(bool withAudio)
	{
		// Guards against crediting the value twice when a manual pickup and the timed one both
		// arrive.
		if (!isCollected)
		{
			isCollected = true;
			if (withAudio)
			{
				OneShotAudio.Play(audioGoldPickup, transform.position, 0.75f, OneShotAudio.AudioQueue.Pickups);
			}
			if (floatAway != null)
			{
				StopCoroutine(floatAway);
			}
			Object.Destroy(GetComponent<BoxCollider>());
			tweenPosition.duration = 0.5f;
			tweenPosition.start = transform.position;
			tweenPosition.end = WidgetGold.GetWeaponCubeCollectionPoint();
			tweenPosition.Play();
			StartCoroutine(FinishCollection());
		}
	}

	private IEnumerator FinishCollection()
	{
		yield return new WaitForSeconds(tweenPosition.duration);
		WeaponCubeBank.AddWeaponCubes(weaponCubeValue);
		Object.Destroy(gameObject);
	}
}
