/*
 * Tints this object's renderer material, UI Graphic and legacy particle material with the hue of
 * the PlayerColorRoot found through PBUtils.GetComponentInParents, keeping each color's saturation
 * and brightness. RefreshColor is public, so it can be rerun after the hue changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerColor : MonoBehaviour {
	
	int playerHue;

	void Start () {
		RefreshColor();
	}
	
	public void RefreshColor() {
		PlayerColorRoot playerColorRoot =
			PBUtils.GetComponentInParents<PlayerColorRoot>(transform);
		if (playerColorRoot == null) {
			return;
		}
		
		playerHue = playerColorRoot.playerHue;
		
		RefreshMaterial();
		RefreshGraphic();
		RefreshParticleLegacy();
	}
	
	void RefreshParticleLegacy() {
		ParticleRenderer pr = GetComponent<ParticleRenderer>();
		if (pr == null) {
			return;
		}
		HSBColor modColor =
			new HSBColor(GetComponent<Renderer>().material.color);
		// The hue is stored in degrees while HSBColor takes 0 to 1, so 215 becomes about 0.597.
		modColor.h = playerHue / 360f;
		pr.material.color = modColor.ToColor();
	}

	void RefreshMaterial() {
		if (gameObject.GetComponent<Renderer>() == null) {
			return;
		}
		HSBColor modColor =
			new HSBColor(GetComponent<Renderer>().material.color);
		modColor.h = playerHue / 360f;
		GetComponent<Renderer>().material.color = modColor.ToColor();
	}

	void RefreshGraphic() {
		Graphic g = GetComponent<Graphic>();
		if (g == null) {
			return;
		}
		HSBColor modColor =
			new HSBColor(g.color);
		modColor.h = playerHue / 360f;
		g.color = modColor.ToColor();
	}
}
