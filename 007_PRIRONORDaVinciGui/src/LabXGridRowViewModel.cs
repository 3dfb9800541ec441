using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One row of a LabX grid: its field texts and whether LabX marked it selected. Pressing the
    /// row reports its index to LabX through the input handler.
    /// </summary>
    public class LabXGridRowViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<LabXGridRowViewModel> TypeDescriptor;

        private readonly LabXElementInputHandler _inputHandler;
        private readonly ButtonGroup _buttonGroup;

        static LabXGridRowViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXGridRowViewModel>();
            TypeDescriptor.MapProperty("Fields", vm => vm.Fields);
            TypeDescriptor.MapProperty("IsSelected", vm => vm.IsSelected);
            TypeDescriptor.MapProperty("IsPagingButton", vm => vm.IsPagingButton);
            TypeDescriptor.MapProperty("PressCommand", vm => vm.PressCommand);
        }

        public LabXGridRowViewModel(LabXElementInputHandler inputHandler, ButtonGroup buttonGroup, LabXGrid grid, LabXRow row, int index, LabXGridHost host)
            : this(inputHandler, buttonGroup, index, row.Fields ?? new string[0], row.IsSelected, false)
        {
            Host = host;
        }

        protected LabXGridRowViewModel(LabXElementInputHandler inputHandler, ButtonGroup buttonGroup, int index, IEnumerable<string> fields, bool isSelected, bool isPagingButton)
            : base(TypeDescriptor)
        {
            _inputHandler = inputHandler;
            _buttonGroup = buttonGroup;
            Index = index;
            Fields = fields.ToList();
            IsSelected = isSelected;
            IsPagingButton = isPagingButton;
            PressCommand = new RelayCommand(HandlePressCommand);
        }

        public int Index { get; private set; }

        public IList<string> Fields { get; private set; }

        public bool IsSelected { get; private set; }

        public bool IsPagingButton { get; private set; }

        public LabXGridHost Host { get; private set; }

        public ICommand PressCommand { get; private set; }

        private void HandlePressCommand()
        {
            _inputHandler(new LabXElementInputData(_buttonGroup, Index));
        }
    }

    /// <summary>
    /// The paging row above the data rows of a LabX grid.
    /// </summary>
    public class LabXGridPagingUpButtonRowViewModel : LabXGridRowViewModel
    {
        public LabXGridPagingUpButtonRowViewModel(LabXElementInputHandler inputHandler, string label, int index)
            : base(inputHandler, ButtonGroup.None, index, new[] { label }, false, true)
        {
        }
    }

    /// <summary>
    /// The paging row below the data rows of a LabX grid.
    /// </summary>
    public class LabXGridPagingDownButtonRowViewModel : LabXGridRowViewModel
    {
        public LabXGridPagingDownButtonRowViewModel(LabXElementInputHandler inputHandler, string label, int index)
            : base(inputHandler, ButtonGroup.None, index, new[] { label }, false, true)
        {
        }
    }
}
