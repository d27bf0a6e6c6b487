/*
 * Mini-logic that, for each Process call not already running, waits until SessionAssistant reports
 * CanIWait as true, then calls DoInteraction(true) on every Moss chip on the field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public class MossMiniLogic : LevelMiniLogic
    {
        #region main

        public override void Initialize (Match3Level.FieldData fd)
        {
            base.Initialize (fd);
            // Set after base.Initialize so this value wins over any the base sets.
            _complete = true;
        }

        public override void Process ()
        {
            // isWork stays true until the routine ends, so calls made while it runs are ignored.
            if (!isWork) {
                isWork = true;
                StartCoroutine (ProcessRoutine ());
            }
        }

        #endregion

        IEnumerator ProcessRoutine ()
        {
            yield return new WaitForSeconds (0.2f); //mast go first because minilogics process is called earlier than HandleCellsAnimationEvent
			
            bool needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait ();
			
            // Settles only when CanIWait is still true after a 0.2 s pause; if it turns false
            // again, the wait repeats.
            while (needWait) {
                while (!MonoSingleton<SessionAssistant>.Instance.CanIWait ()) {
                    yield return 0;
                }

                yield return new WaitForSeconds (0.2f); //wait for explode and other additional actions after process remaining entities
                needWait = !MonoSingleton<SessionAssistant>.Instance.CanIWait ();
            }

            List<Moss> mosses = MonoSingleton<FieldAssistant>.Instance.GetChips<Moss> ();

            if (mosses != null && mosses.Count > 0) {
	
                for (int i = 0; i < mosses.Count; i++) {
                    mosses [i].DoInteraction (true);
                }
            }

            isWork = false;
        }
    }
}
