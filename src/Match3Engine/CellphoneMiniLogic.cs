/*
 * Spawn restriction for Cellphone chips, using chip id 57 and the cellphoneGoal goal.
 */
namespace Match3Engine {
	public class CellphoneMiniLogic : SpawnRestrictionMiniLogic<Cellphone> {
		protected override Match3Level.Goal GetGoal(Match3Level.FieldData fd) {
			return fd.cellphoneGoal;
		}
		protected override void InitChip() {
			_chipId = 57;
		}
	}
}
