namespace Match3Engine
{
    /// <summary>A chip a Collector substrate takes off the board.</summary>
    public interface ICollectableItem
    {
        void Collect();
    }
}
