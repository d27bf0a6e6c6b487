/*
 * Tutorial action that highlights a bomb with a given chip id and radius. PlayAction waits until
 * such a bomb exists, the session can wait and is playing, and no earlier run on this instance is
 * mid-setup. It then disables every collider, masks the bomb's slot, picks a popup position by row
 * and re-enables only that slot's collider. The step finishes when the moves counter changes. The
 * file also holds the search-by-chip step data and the move-counting condition.
 */
namespace Match3Engine.FUE {
    using Assets.Scripts.Cutscene;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    [NodeGroup("Action")]
    public class FUEFindBombAction : FUEPowerupAction {
        [SerializeField]
        protected FUESearchByChipStepData data;
        public int bombRadius;
        [SerializeField]
        protected FUEWaitUntilMoveCondition condition;
        protected bool inTask;

        public FUEFindBombAction() { }

        public override IEnumerator PlayAction()
        {
            // Each pass checks every gate again from the top, because the board can change while
            // play is paused or another run holds inTask.
            while (true) {
                if (!GetPumpkinPowerup()) {
                    yield return new WaitUntil(() => GetPumpkinPowerup());
                }

                yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIWait());
                if (!MonoSingleton<SessionAssistant>.Instance.isPlaying) {
                    yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.isPlaying);
                    continue;
                } else if (!inTask) {
                    break;
                } else {
                    yield return new WaitWhile(() => inTask);
                }
            }
            // inTask is set only once the gates pass and is cleared at the end, so a second
            // PlayAction on this instance waits in the loop above.
            inTask = true;

            SetAllColliders(false);

            var pumpkin = GetPumpkinPowerup();

            // The bomb is looked up again because it may be gone after the yields. The last match
            // found is the one used.
            yield return new WaitUntil(() => (pumpkin = GetPumpkinPowerup()));
            centerSlot = new SceneSlot(pumpkin.parentSlot);

            var pos = centerSlot.SlotPosition;

            var scale = data.GetScale();
            this.ShowMask(data.maskProperties, pos, scalePerSecond: 0, startScale: 1, endScale: 2 * scale, radius: scale, boardingOffset: 1);
            // Rows with y below half of FieldHeight use popup index 1, and all other rows use
            // index 0. With FieldHeight 10, rows 0 to 4 use index 1, so two positions are needed.
            if (centerSlot.Slot && centerSlot.Slot.y < MonoSingleton<FieldAssistant>.Instance.FieldHeight / 2) {
                this.ShowPopup(data.popupShownPositions[1], data.popupHidePositions, data.popupTextKey);
            } else {
                this.ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
            }

            // SetAllColliders(false) ran earlier, so this leaves the bomb's slot as the only
            // tappable one.
            centerSlot.Collider.enabled = true;
            inTask = false;
        }

        public override FUEBaseStepData GetActionData() {
            return data;
        }

        public override FUECondition GetActionFinishCondition() {
            return condition;
        }

        /// <summary>
        /// Returns the first bomb whose Radius equals bombRadius and whose id equals data.idChip.
        /// It returns null if no bomb matches or if the field gives no list.
        /// </summary>
        protected virtual Bomb GetPumpkinPowerup() {
            var bombs = MonoSingleton<FieldAssistant>.Instance.GetItems<Bomb>();

            if (bombs == null)
                return null;

            foreach (var bomb in bombs) {
                if (bomb.Radius == bombRadius && bomb.id == data.idChip) {
                    return bomb;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Holds a central and a neighbouring slot, with helpers that return their midpoint in world
    /// and UI coordinates. Both slots must be set before the helpers are called.
    /// </summary>
    public abstract class FUEPowerupAction : FUEAction {
        protected SceneSlot centerSlot;
        protected SceneSlot nearSlot;

        protected FUEPowerupAction() : base() { }

        protected virtual Vector3 GetCenterOfSwap() => (centerSlot.SlotWorldPosition + nearSlot.SlotWorldPosition) * 0.5f;

        protected virtual Vector3 GetCenterOfSwapUI() => (centerSlot.SlotPositionUI + nearSlot.SlotPositionUI) * 0.5f;

    }

    [System.Serializable]
    public class FUESearchByChipStepData : FUESearchStepData {

        public int idChip;

        public FUESearchByChipStepData() { }

        /// <summary>
        /// Rebuilds the inherited positions list from the world positions of every chip with
        /// idChip, dropping z on conversion to Vector2. The base method then produces the result.
        /// </summary>
        public override List<Vector2> GetPositions() {
            positions.Clear();
            var chips = MonoSingleton<FieldAssistant>.Instance.allChips.FindAll(x => x.id == idChip);
            for (int i = 0; i < chips.Count; i++) {
                positions.Add(chips[i].transform.position);
            }

            return base.GetPositions();
        }
    }

    [System.Serializable]
    public class FUEWaitUntilMoveCondition : FUECondition {
        [SerializeField]
        protected int movesCount = 1;
        public FUEWaitUntilMoveCondition() : base() { }

        public override IEnumerator Wait() {
            isFinished = false;
            var startMovesCount = MonoSingleton<SessionAssistant>.Instance.MovesCount;
            int movesDiff = startMovesCount - MonoSingleton<SessionAssistant>.Instance.MovesCount;
            // The wait ends once MovesCount drops by movesCount from its starting value, rises at
            // all, or isFinished becomes true. Example: with movesCount 1 and a start of 20, a
            // reading of 19 gives a difference of 1 and stops the loop.
            while (!isFinished && movesDiff >= 0 && movesDiff < movesCount) {
                movesDiff = startMovesCount - MonoSingleton<SessionAssistant>.Instance.MovesCount;
                yield return null;
            }

            isFinished = true;
        }
    }

}
