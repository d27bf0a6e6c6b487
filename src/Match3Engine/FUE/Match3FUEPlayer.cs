using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Plays a match-3 tutorial: each step prepares the board, shows itself, waits for its
    /// condition and puts the board back before the next one. While it plays it is
    /// FUEController.fueInProgress; played, it goes.
    /// </summary>
    public class Match3FUEPlayer : MonoBehaviour
    {
        public FUEPopup popup;

        public void Play(FUEMechanic mechanic)
        {
            StartCoroutine(PlayRoutine(mechanic));
        }

        private IEnumerator PlayRoutine(FUEMechanic mechanic)
        {
            FUEController.fueInProgress = this;

            for (int i = 0; i < mechanic.actions.Count; i++)
            {
                FUEAction action = mechanic.actions[i];
                action.SetSceneBeforAction();
                yield return action.PlayAction();
                SessionAssistant.logic.AnalyticsCollector.OnTutorStepSeen(mechanic, i);

                FUECondition condition = action.GetActionFinishCondition();
                if (condition != null)
                {
                    yield return condition.Wait();
                }

                yield return action.SetSceneDefault(0f);
                SessionAssistant.logic.AnalyticsCollector.OnTutorStepDone(mechanic, i);
            }

            popup.Hide();
            SessionAssistant.logic.AnalyticsCollector.OnTutorCompleted(mechanic.name);
            FUEController.fueInProgress = null;
            Destroy(gameObject);
        }
    }
}
