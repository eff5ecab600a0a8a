/*
 * Debug label that shows the pattern, block and geometry names of the hero's current intersection.
 * It rewrites the text only when the intersection object changes, and missing parts read "dead".
 */
namespace GameGUI.Dev {
	public class TextCurrentPattern : BaseDbgText
	{
		private Mechanic.Intersection _prevIntersection;

		public override void UpdateText()
		{
			var gp = Alg.Singleton<GameProcessor>.Instance;
			// Nothing can be shown while no game processor instance exists.
			if (gp == null) return;

			Mechanic.Intersection intersection = gp.HeroController.CurrentIntersection;

			// Update text only on changed intersection
			if (intersection == _prevIntersection) {
				return;
			}

			if (intersection != null)
			{
				var blockName = intersection.Block == null ? "dead" : intersection.Block.name;
				var patternName = intersection.Pattern == null ? "dead" : intersection.Pattern.name;
				var geomName = intersection.Geometry == null ? "dead" : intersection.Geometry.name;
				Text.text = string.Format("Current pos:\np:{0}\nb:{1}\ng:{2}", patternName, blockName, geomName);
			}

			// Stored even when null, so moving off an intersection keeps the old text until a new
			// one is reached.
			_prevIntersection = intersection;
		}
	}
}
