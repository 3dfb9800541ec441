using System;

namespace PRIRONOR.Spectra.BaseFramework.Attributes
{
    /// <summary>
    /// Marks a class whose logger is provided by code generation; the marker itself carries no
    /// behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class GenerateLoggerAttribute : Attribute
    {
    }
}
