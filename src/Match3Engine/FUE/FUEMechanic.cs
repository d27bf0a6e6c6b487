/*
 * Stores, in an editor-creatable asset, analytics and tournament step numbers, a playAlways flag
 * and an inspector-hidden action list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [CreateAssetMenu(menuName = "FUE/Create mechanic")]
    public class FUEMechanic : ScriptableObject
    {
        public int analyticsStep;
        public bool playAlways;
        public int[] tournamentSteps;
        [HideInInspector]
        public List<FUEAction> actions = new List<FUEAction>();
    }
}
