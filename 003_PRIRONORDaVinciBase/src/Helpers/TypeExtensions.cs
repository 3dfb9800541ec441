using System;
using System.Reflection;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The assembly that declares the type.
        /// </summary>
        public static Assembly GetAssembly(this Type type)
        {
            ParameterHelper.ThrowIfNull(type, "type");
            return type.Assembly;
        }
    }
}
