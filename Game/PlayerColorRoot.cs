using UnityEngine;

/// <summary>
/// The PlayerColor component will use the hue of the first parent that has
/// this component. If no parent exists, its colour is left unchanged.
/// </summary>
public class PlayerColorRoot : MonoBehaviour {
	/// <summary>
	/// Hue in degrees; PlayerColor divides by 360.
	/// </summary>
	public int playerHue = 215;
}
