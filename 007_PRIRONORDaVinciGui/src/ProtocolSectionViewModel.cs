using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One entry of the protocol configuration page: the name of a protocol section; pressing it
    /// opens the section.
    /// </summary>
    /// <typeparam name="TProtocolSection">The protocol section enum.</typeparam>
    public class ProtocolSectionViewModel<TProtocolSection> : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ProtocolSectionViewModel<TProtocolSection>> TypeDescriptor;

        static ProtocolSectionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ProtocolSectionViewModel<TProtocolSection>>();
            TypeDescriptor.MapProperty("Name", vm => vm.Name);
            TypeDescriptor.MapProperty("ShowSectionCommand", vm => vm.ShowSectionCommand);
        }

        public ProtocolSectionViewModel(TProtocolSection section, string name, Action<TProtocolSection> showSection)
            : base(TypeDescriptor)
        {
            Section = section;
            Name = name;
            ShowSectionCommand = new RelayCommand(() => showSection(section));
        }

        public TProtocolSection Section { get; private set; }

        public string Name { get; private set; }

        public ICommand ShowSectionCommand { get; private set; }
    }
}
