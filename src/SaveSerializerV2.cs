/*
 * Adds nothing to SaveSerializerV1; it inherits booster saving and reading unchanged.
 */
using SimpleJSON;

public class SaveSerializerV2 : SaveSerializerV1
{
}
