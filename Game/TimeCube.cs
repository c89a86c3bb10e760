/*
 * A pickup that drifts forward at a slowing speed. After two seconds it gains a BoxCollider scaled
 * up tenfold, and three seconds later it collects itself. Collection happens once: it stops the
 * drift, tweens to the gold widget's collection point over half a second, then adds timeCubeValue
 * as a time cube reward and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class TimeCube : MonoBehaviour
{
	public ulong timeCubeValue;
	
	public AudioClip audioGoldPickup;
	
	private TweenPosition tweenPosition;
	
	private bool isCollected = false;
	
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
		// Speed falls by 2 per second, so a start speed of 6 stops after 3 seconds.
		while(speed > 0f)
		{
			transform.position += transform.forward * speed * Time.deltaTime;
			speed -= Time.deltaTime * 2f;
			
			yield return 0;
		}
	}
	
	public void Collect(bool withAudio)
	{
		// The flag keeps a manual collection and the timed one from both paying out.
		if(isCollected)
			return;
		
		isCollected = true;
		
		if(withAudio)
		{
			OneShotAudio.Play(audioGoldPickup, transform.position, 0.75f, OneShotAudio.AudioQueue.Pickups);
		}
		
		if(floatAway != null)
			StopCoroutine(floatAway);
		
		Destroy(GetComponent<BoxCollider>());
		
		tweenPosition.duration = 0.5f;
		tweenPosition.start = transform.position;
		tweenPosition.end = WidgetGold.GetTimeCubeCollectionPoint();
		tweenPosition.Play();
		
		StartCoroutine(FinishCollection());
	}
	
	private IEnumerator FinishCollection()
	{
		// Waits out the tween so the reward is added when the cube arrives.
		yield return new WaitForSeconds(tweenPosition.duration);
		
		NewGamePlus.AddTimeCubesReward(timeCubeValue);
		
		Destroy(gameObject);
	}
	
}
