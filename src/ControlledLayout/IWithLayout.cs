namespace ControlledLayout
{
    /// <summary>
    /// An element that lays out its own content after its parent's layout.
    /// </summary>
    public interface IWithLayout
    {
        void CalculateLayout();
    }
}
