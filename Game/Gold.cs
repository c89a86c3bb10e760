/*
 * Pickup that drifts forward and becomes collectable after a delay. When a hit collects it, or
 * after 3 more seconds, it tweens to the gold widget and adds its value to GoldBank. A static
 * count of live pickups lets Start skip all this and bank the value at once when more than 100
 * exist and ReduceParticles is on.
 */
using UnityEngine;
using System.Collections;

public class Gold : MonoBehaviour {
    private static int totalVisibleGold = 0;

	public double goldValue = 0;
	public AudioClip audioGoldPickup;

	public enum GoldSource
	{
		Unknown,
		Enemy,
		RainbowBall,
		OfflineEarnings,
		Cheats
	}
	public GoldSource goldSource = GoldSource.Unknown;

	private bool isCollected = false;
	private TweenPosition tweenPosition;
    private float timeBeforeCollection = 0.25f;
    private float floatAwaySpeed = 2f;
    public void SetTimeBeforeCollection(float newTime)
    {
        timeBeforeCollection = newTime;
    }
    public void SetFloatAwaySpeed(float newSpeed)
    {
        floatAwaySpeed = newSpeed;
    }

    void Awake () {
		tweenPosition = GetComponent<TweenPosition>();

        totalVisibleGold++;
	}

    void OnDestroy()
    {
        totalVisibleGold--;
        if (totalVisibleGold < 0) totalVisibleGold = 0;
    }

    IEnumerator floatAway;
	IEnumerator Start () {
        if (totalVisibleGold > 100 && Settings.GetToggleValue(Settings.Setting_Toggle.ReduceParticles))
        {
            GoldBank.AddGold(goldValue, goldSource);
            Destroy(this.gameObject);
        }
        else
        {
            floatAway = FloatAway();
            StartCoroutine(floatAway);

            yield return new WaitForSeconds(timeBeforeCollection);
            // The collider is added only after timeBeforeCollection, so raycasts cannot pick the
            // coin up earlier; its size is scaled by 10 to make it easy to hit.
            BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
            boxCollider.size *= 10;

            yield return new WaitForSeconds(3);

            // Collects without sound if nothing picked the coin up within 3 s; the isCollected
            // flag makes repeated calls return early.
            Collect(false);
        }
	}

	IEnumerator FloatAway() {
        float speed = floatAwaySpeed;
		// Speed drops by 2 per second, so the default of 2 stops after about 1 s, having moved
		// about 1 unit.
		while(speed > 0)
		{
            transform.position += transform.forward * speed * Time.deltaTime;
            speed -= Time.deltaTime * 2;
			yield return 0;
		}
	}

	public void Collect(bool withAudio)
	{
		if (isCollected)
		{
			return;
		}
		isCollected = true;

        if (withAudio)
        {
            OneShotAudio.Play(audioGoldPickup, transform.position, 0.15f,OneShotAudio.AudioQueue.Pickups);
        }
		
		if(floatAway!=null)
			StopCoroutine (floatAway);

		// Removing the collider stops further raycast hits during the flight.
		Destroy (GetComponent<BoxCollider>());

		tweenPosition.duration = 0.5f;
		tweenPosition.start = transform.position;
		tweenPosition.end = WidgetGold.GetPosition ();
		tweenPosition.Play ();

		StartCoroutine(FinishCollection());
	}

	IEnumerator FinishCollection () {
		// Gold is banked only when the 0.5 s tween ends, and then the object is destroyed.
		yield return new WaitForSeconds (tweenPosition.duration);
		GoldBank.AddGold (goldValue, goldSource);
		Destroy (gameObject);
	}
}
