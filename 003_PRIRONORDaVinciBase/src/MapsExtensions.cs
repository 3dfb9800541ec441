/*
 * Builds PropertyMap entries from a type's public properties, reading each property's value and
 * its PropertyName and DatabaseKey strings by reflection.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.DaVinci.Base 
{
    public static class MapsExtensions
    {
        public static PropertyMap[] GetMappings(this Type mappingsType)
        {
            var mappings =
                mappingsType.GetProperties().Select(f =>
                    {
                        // A null target means each property must be static.
                        var mapping = f.GetValue(null, null);
                        // Lookups use the declared property type.
                        return new PropertyMap((string)f.PropertyType.GetProperty("PropertyName").GetValue(mapping, null),
                                               (string)f.PropertyType.GetProperty("DatabaseKey").GetValue(mapping, null));
                    }).ToList();
            return mappings.ToArray();
            }


    }
}
