/*
 * Draws a short-lived four-point line from start to end, fades its alpha to zero over
 * tracerLifetime, then destroys its own object. SetCriticalTracer must be called before Shoot to
 * get the longer, wider version in critical colours.
 */
using UnityEngine;
using System.Collections;

public class Tracer : MonoBehaviour
{
	public Color[] tracerColors;
	public Color[] criticalColors;
	
	private LineRenderer lineRenderer;

	float tracerLifetime = 0.1f;

	void Awake()
	{
		lineRenderer = gameObject.GetComponent<LineRenderer>();
	}

	public void SetCriticalTracer()
	{
		tracerLifetime = 0.2f;
		lineRenderer.SetWidth(0.5f, 0.5f);
		tracerColors = criticalColors;
	}
	
	public void Shoot(Vector3 start, Vector3 end)
	{
		// Four positions are set, at 0%, 10%, 90% and 100% of the way along, so the LineRenderer
		// needs at least four vertices.
		LineRenderer lr = GetComponent<LineRenderer>();

		lr.SetPosition(0, start);
		lr.SetPosition(1, Vector3.Lerp(start, end, 0.1f));
		lr.SetPosition(2, Vector3.Lerp(start, end, 0.9f));
		lr.SetPosition(3, end);
		
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeOut()
	{
		float delay = tracerLifetime;
		// Needs at least two colours: index 0 for the start, index 1 for the end.
		Color tracerColorStart = tracerColors[0];
		Color tracerColorEnd = tracerColors[1];
		float startAlpha = 1;
		while(delay > 0)
		{
			yield return 0;
			// End alpha falls linearly with the remaining time, and start alpha is its square, so
			// the start fades faster. For example, at the halfway point the end alpha is 0.5 and
			// the start alpha is 0.25.
			tracerColorEnd.a = Mathf.Lerp(0f, startAlpha, delay / tracerLifetime);
			tracerColorStart.a = tracerColorEnd.a * tracerColorEnd.a;
			lineRenderer.SetColors(tracerColorStart, tracerColorEnd);
			delay -= Time.deltaTime;
		}
		
		Destroy(gameObject);
	}
	
}
