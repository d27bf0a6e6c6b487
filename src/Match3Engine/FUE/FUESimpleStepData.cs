/*
 * Step data that adds nothing to the base popup and mask settings.
 */
namespace Match3Engine.FUE {
    using System;
    using UnityEngine;

    [System.Serializable]
    public class FUESimpleStepData : FUEBaseStepData {
        public FUESimpleStepData() : base()
        {
        }
    }
}
