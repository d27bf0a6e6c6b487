/*
 * Saves the building state enum as an int. After loading, it drops null skins, which
 * LocationSkinSaveItemSerializer produces for string or null entries.
 */
using GameDevWare.Serialization;

public class LocationSaveItemSerializer : ExtendedSaveItemSerializer<LocationSaveItem>
{
    public LocationSaveItemSerializer()
    {
        AddDataMember("state", new EnumExtDataMemberSerializer<LocationSaveItem>(x => (int) x.State, (x, y) => x.State = (Building.State) y, typeof(Building.State)));
    }

    public override object Deserialize(IJsonReader reader)
    {
        LocationSaveItem item = base.Deserialize(reader) as LocationSaveItem;
        if (item != null && item.Skins != null)
            item.Skins.RemoveAll(x => x == null);
        return item;
    }
}
