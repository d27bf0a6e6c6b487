namespace Match3Engine
{
    /// <summary>The portal substrate as the engine's own files name it (see Core.Field.Substrates.Portal).</summary>
    public class Portal : global::Core.Field.Substrates.Portal
    {
    }
}
