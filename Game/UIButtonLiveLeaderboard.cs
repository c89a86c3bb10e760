using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIButtonLiveLeaderboard shows the live leaderboard button (only on mobile)
/// </summary>
public class UIButtonLiveLeaderboard : MonoBehaviour {

	/// <summary>
	/// Empty; this component has no behaviour of its own.
	/// </summary>
	void Start () {
	}
}
