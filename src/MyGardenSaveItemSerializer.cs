/*
 * Base save-item serializer for MyGardenSaveItem with no extra behaviour.
 */
using GameDevWare.Serialization;

public class MyGardenSaveItemSerializer : ExtendedSaveItemSerializer<MyGardenSaveItem>
{
}
