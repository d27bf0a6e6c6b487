/*
 * Step data with extra items and per-item offsets that are matched by index. Both lists start
 * empty rather than null.
 */
namespace Match3Engine.FUE {
    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public abstract class FUEWithAdditionalItemsStepData : FUEBaseStepData {
        public List<AdditionalItem> additionalItems = new List<AdditionalItem>();
        public List<Vector2> additionalItemsOffset = new List<Vector2>();

        protected FUEWithAdditionalItemsStepData() { }
    }

}
