/*
 * Each frame casts a ray from the camera through the weapon's crosshair and collects, with sound,
 * every gold, time-cube and weapon-cube pickup the ray passes through.
 */
using UnityEngine;

public class GoldCollector : MonoBehaviour {
    private ClickerWeapon clickerWeapon;
    private float maxDist = 100f;

    void Awake () {
		clickerWeapon = GetComponent<ClickerWeapon>();
	}
	
	void Update ()
    {
        Ray ray = Camera.main.ScreenPointToRay(clickerWeapon.GetCrosshairPosition());
        CollectGold(ray);
    }

    void CollectGold(Ray ray)
    {
		// Only layer 10 is tested, up to 100 units away; hits with other tags are ignored.
		foreach(RaycastHit hit in Physics.RaycastAll(ray, maxDist, (1 << 10)))
		{
			if(hit.collider.tag == "Gold")
			{
				hit.collider.gameObject.GetComponent<Gold> ().Collect (true);
			}
			else if (hit.collider.tag == "TimeCube")
			{
				hit.collider.gameObject.GetComponent<TimeCube>().Collect(true);
			}
            else if (hit.collider.tag == "WeaponCube")
            {
                hit.collider.gameObject.GetComponent<WeaponCube>().Collect(true);
            }
		}
    }
}
