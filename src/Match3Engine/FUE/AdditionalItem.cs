using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// A prefab a step shows beside its popup (a hand, an arrow); each step gets its own copy.
    /// </summary>
    public class AdditionalItem : MonoBehaviour
    {
        public RectTransform RectTransform
        {
            get { return (RectTransform)transform; }
        }

        public AdditionalItem CreateItem(Transform root)
        {
            AdditionalItem item = Instantiate(this, root, false);
            item.gameObject.SetActive(true);
            return item;
        }
    }
}
