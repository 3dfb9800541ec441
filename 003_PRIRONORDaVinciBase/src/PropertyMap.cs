/*
 * Pairs a property name with the key it is stored under. The single-argument constructor uses the
 * property name for both.
 */
namespace PRIRONOR.DaVinci.Base
{
    public class PropertyMap
    {
        public string PropertyName { get; private set; }
        public string DatabaseKey { get; private set; }

        public PropertyMap(string propertyName, string databaseKey)
        {
            PropertyName = propertyName;
            DatabaseKey = databaseKey;
        }

        /// <summary>
        /// Chains to the two-argument constructor with the same string twice. For example,
        /// "Weekdays" gets DatabaseKey "Weekdays".
        /// </summary>
        public PropertyMap(string propertyName) : this(propertyName, propertyName)
        {
        }
    }
}
