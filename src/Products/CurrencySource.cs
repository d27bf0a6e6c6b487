/*
 * Product source that grants coins through the coin currency getter and supplies no UI of its own,
 * because GetUI returns null.
 */
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Sources/CurrencySource")]
    public class CurrencySource : ProductSourceExtended
    {
        [SerializeField] protected AssetBundleGameObject m_Prefab;
        
        public override void DoAction(int count)
        {
            MonoSingleton<GameController>.Instance.CurrencyGetter.FindForCoins().AddCoins(count, false, false, true);
        }

        public override UIProductBase GetUI()
        {
            return null;
        }
    }
}
