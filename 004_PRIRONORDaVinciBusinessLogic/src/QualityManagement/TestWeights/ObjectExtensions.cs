using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Misc object extensions methods to copy properties between two object instances
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Copy the values from all accessible properties present in the source object to all accessible
        /// and matching properties in this instane.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="source">The source object.</param>
        /// <param name="propertiesToExclude">The properties to exclude.</param>
        public static void AutoMapProperties(this object target, object source, ICollection<string> propertiesToExclude)
        {
            // Properties are matched by name only, and the value is assigned by reflection without
            // any type conversion, so a type mismatch throws. Excluded names are checked against
            // the source type's property names.
            var targetType = target.GetType();
            foreach (PropertyInfo sourceProperty in source.GetType().GetProperties().Where(pi => !propertiesToExclude.Contains(pi.Name)))
            {
                var targetProperty = targetType.GetProperty(sourceProperty.Name);
                // Source properties that have no matching target property, or whose target is
                // read-only, are skipped silently.
                if (targetProperty != null && targetProperty.CanWrite)
                {
                    targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
            }
        }
    }
}
