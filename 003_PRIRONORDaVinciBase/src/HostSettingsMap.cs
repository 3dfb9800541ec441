/*
 * Holds the single PropertyMap entry for the host unit setting.
 */
namespace PRIRONOR.DaVinci.Base
{
    public static class HostSettingsMap
    {
        public static PropertyMap HostUnit { get; private set; }

        static HostSettingsMap()
        {
            HostUnit = new PropertyMap(propertyName: "HostUnit");
        }
    }
}
