using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    /// <summary>
    /// Type descriptor of a property bag; Initialize links it to the descriptor of its base type.
    /// </summary>
    internal interface IPropertyBagTypeDescriptor : ITypeDescriptor
    {
        void Initialize();
    }
}
