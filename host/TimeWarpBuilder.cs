// The TimeWarp scene: the shared world without enemies, the warp effect, the time-warp cursor and the Time Cube
// balance; its scene loads the weapon augments and artifacts menus.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class TimeWarpBuilder
	{
		public static void Build()
		{
			World w = World.Build("TimeWarp");
			w.root.Add<TimeWarpScene>(s => s.overlayCamera = w.overlay);
			GameObject cursor = Kit.Ui("Cursor", w.hud), warp = Kit.Node("WarpEffect", w.root);
			cursor.Add<Image>();
			cursor.Add<UITimeWarpCursor>(c => c.rectT = (RectTransform)cursor.transform);
			// The Time Cube balance the artifacts are bought with; no Button: the artifacts pop-up is open here.
			GameObject timeCubes = Kit.Ui("TimeCubes", w.hud);
			timeCubes.Add<UITimeCubes>(u => { u.textTimeCubeCount = Kit.Label(timeCubes, "Count"); u.textHint = Kit.Label(timeCubes, "Hint"); });
			Animator animator = warp.Add<Animator>();
			warp.Add<WarpEffect>(e => e.animator = animator);
			w.root.SetActive(true);
		}
	}
}
