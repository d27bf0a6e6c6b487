public enum DeviceResolution
{
    SD,
    HD
}
