namespace Match3Engine.Features
{
    /// <summary>A board element that carries features (FeatureBeh components).</summary>
    public interface IElement
    {
    }
}
