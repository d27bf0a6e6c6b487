/// <summary>
/// The wardrobe's shelf: one element for each wardrobe lot (the character skins).
/// </summary>
public class UIWardrobeContainer : UICollectionContainerBase
{
    protected override string GetKey(BaseLockedObject origin)
    {
        return origin.Id;
    }

    public override void UpdateContainer()
    {
        var lots = MonoSingleton<GameController>.Instance.MagicBox.GetWardrobeLots();
        foreach (var lot in lots)
        {
            var element = Add(lot);
            element.ParentContainer = this;
            element.UpdateImage();
        }
        ShowNoItemsText(lots.Count == 0);
        base.UpdateContainer();
    }
}
