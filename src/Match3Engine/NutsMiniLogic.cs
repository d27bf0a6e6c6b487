/*
 * Spawn restriction for Nut chips, using chip id 6 and the nuts goal.
 */
namespace Match3Engine {
	public class NutsMiniLogic : SpawnRestrictionMiniLogic<Nut> {
		protected override void InitChip() {
			_chipId = 6;
		}

		protected override Match3Level.Goal GetGoal(Match3Level.FieldData fd) {
			return fd.nuts;
		}

		/// <summary>
		/// Reports not enough while no collect data exists; otherwise the base check decides.
		/// </summary>
		protected override bool IsEnoughToReachGoal() {
			return _collectData != null && base.IsEnoughToReachGoal();
		}
	}
}
