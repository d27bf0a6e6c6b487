/*
 * Spawn restriction for Juice chips, using chip id 8 and the jam goal.
 */
namespace Match3Engine {
	public class JuiceMiniLogic : SpawnRestrictionMiniLogic<Juice> {
		protected override Match3Level.Goal GetGoal(Match3Level.FieldData fd) {
			return fd.jam;
		}

		protected override void InitChip() {
			_chipId = 8;
		}
	}
}
