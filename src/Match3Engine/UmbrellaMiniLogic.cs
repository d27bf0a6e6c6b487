/*
 * Spawn restriction for Umbrella chips, using chip id 56 and the umbrellaGoal goal.
 */
namespace Match3Engine {
	public class UmbrellaMiniLogic : SpawnRestrictionMiniLogic<Umbrella> {
		protected override Match3Level.Goal GetGoal(Match3Level.FieldData fd) {
			return fd.umbrellaGoal;
		}

		protected override void InitChip() {
			_chipId = 56;
		}
	}
}
