// Stand-in for the GuruTraff ads SDK (not the real SDK): why a video failed to load.
namespace GuruTraffSDK
{
    public class AdError
    {
        public override string ToString()
        {
            return "No video for this placement";
        }
    }
}
