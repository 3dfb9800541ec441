/*
 * Extends ITypeDescriptor with a settable, untyped TypeInfo object slot.
 */
using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    internal interface IDependencyObjectTypeDescriptor : ITypeDescriptor
    {
        Object TypeInfo { get; set; }
    }
}
