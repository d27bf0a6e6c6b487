using UnityEngine;

namespace Products
{
    /// <summary>
    /// A product source that grants its product itself and may show it with its own UI.
    /// </summary>
    public abstract class ProductSourceExtended : ScriptableObject
    {
        public abstract void DoAction(int count);

        /// <summary>
        /// The product's UI, or null when it has none.
        /// </summary>
        public abstract UIProductBase GetUI();
    }
}
