/*
 * Step data with extra items, where each subclass supplies the point to highlight.
 */
namespace Match3Engine.FUE {
    using UnityEngine;
    [System.Serializable]
    public abstract class FUESearchItemStepData : FUEWithAdditionalItemsStepData {
        public abstract Vector2 GetPosition();

        protected FUESearchItemStepData() : base() { }
    }
}
