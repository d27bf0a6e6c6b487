/*
 * Plain data holder for a bundle name, its load type and start and end times.
 */
namespace GameUtils
{
    public class BundlesLoadingParams
    {
        public string bundleName;
        public BundleLoadType loadType;
        public int startTime;
        public int endTime;
    }
}
