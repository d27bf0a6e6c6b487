namespace Match3Engine
{
    /// <summary>A bottle that fills with collected pieces.</summary>
    public interface ILiquidBottle
    {
        float Capacity { get; set; }
        bool FullReserve { get; }
        bool Processing { get; }
        void ReserveCapacity(float amount);
        void FillIn(float amount);
    }
}
