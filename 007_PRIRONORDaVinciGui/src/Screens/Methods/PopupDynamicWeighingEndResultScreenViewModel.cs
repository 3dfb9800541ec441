/*
 * Shows the end result of a dynamic weighing in a dialog popup. The caller stores the result with
 * SetWeighingResult and may register a close callback, and both calls must be made on the UI
 * thread. Entering the navigation context formats the net weight, derives the net and calculated
 * flags from that stored result, and then shows the view. CloseCommand or LeaveDialog leaves the
 * Dialog scope, and OnLeaveContext calls the registered callback before hiding the view.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    public class PopupDynamicWeighingEndResultScreenViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupDynamicWeighingEndResultScreenViewModel> TypeDescriptor;
        /// <summary>
        /// Used only to check that the caller is on the GUI worker's thread; no work is dispatched
        /// through it.
        /// </summary>
        private readonly IWorker _guiWorker;
        private string _weightValue;
        private bool _isNetValue;
        private bool _isCalculated;
        /// <summary>
        /// Null until RegisterCloseViewCallback is called, and null again after
        /// UnregisterCloseViewCallback; OnLeaveContext skips the call while it is null.
        /// </summary>
        private Action _closeViewCallback;

        static PopupDynamicWeighingEndResultScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupDynamicWeighingEndResultScreenViewModel>();
            TypeDescriptor.MapProperty(nameof(IsNetValue), vm => vm.IsNetValue);
            TypeDescriptor.MapProperty(nameof(IsCalculated), vm => vm.IsCalculated);
            TypeDescriptor.MapProperty(nameof(CloseCommand), vm => vm.CloseCommand);
            TypeDescriptor.MapProperty(nameof(WeightValue), vm => vm.WeightValue);
        }

        public PopupDynamicWeighingEndResultScreenViewModel(IContext context, INavigationRoot navigationRoot,
            IWorker guiWorker)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _guiWorker = guiWorker.ThrowIfNull("worker");
            CloseCommand = new RelayCommand(HandleCloseCommand);
        }

        public bool IsNetValue
        {
            get => _isNetValue;
            set
            {
                // Equal values return early so bound views get no notification for a non-change;
                // IsCalculated and WeightValue follow the same pattern.
                if (_isNetValue == value)
                {
                    return;
                }
                _isNetValue = value;
                OnPropertyChanged(nameof(IsNetValue));
            }
        }

        public bool IsCalculated
        {
            get => _isCalculated;
            set
            {
                if (_isCalculated == value)
                {
                    return;
                }
                _isCalculated = value;
                OnPropertyChanged(nameof(IsCalculated));
            }
        }

        public string WeightValue
        {
            get => _weightValue;
            set
            {
                if (_weightValue == value)
                {
                    return;
                }
                _weightValue = value;
                OnPropertyChanged(nameof(WeightValue));
            }
        }

        public ICommand CloseCommand { get; private set; }
        /// <summary>
        /// Must be set through SetWeighingResult before the context is entered, because
        /// OnEnterContext reads it without a null check and a null value throws
        /// NullReferenceException.
        /// </summary>
        public IWeighingResult WeighingResult { get; private set; }
        public void RegisterCloseViewCallback(Action callbackAction)
        {
            CheckUiThread();
            _closeViewCallback = callbackAction;
        }

        public void UnregisterCloseViewCallback()
        {
            CheckUiThread();
            _closeViewCallback = null;
        }

        public void SetWeighingResult(IWeighingResult result)
        {
            CheckUiThread();
            WeighingResult = result;
        }

        /// <summary>
        /// Public so code outside the view can close the dialog the same way CloseCommand does.
        /// </summary>
        public void LeaveDialog()
        {
            NavigationRoot.LeaveContext(ScopeKeys.Dialog);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The net weight is cast to Weight so that its GetFormattedWeight formatting can be
            // used for the display string.
            WeightValue = ((Weight)WeighingResult.NetWeight).GetFormattedWeight();
            // Any tare status other than TareNo marks the shown value as net; TareNo gives false.
            IsNetValue = WeighingResult.TareStatus != Devices.MtRpc.Weighing.TareStatus.TareNo;
            IsCalculated = WeighingResult.NetWeight.IsCalculated;
            ShowView(ViewKeys.PopupDynamicWeighingEndResultScreen, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Runs on every leave while a callback is registered, before the view is hidden.
            _closeViewCallback?.Invoke();

            HideView(ViewKeys.PopupDynamicWeighingEndResultScreen, navigationTicket);
        }

        private void HandleCloseCommand()
        {
            LeaveDialog();
        }

        /// <summary>
        /// Throws InvalidOperationException when the GUI worker reports that the current thread has
        /// no access, which guards the three public setters-by-method above.
        /// </summary>
        private void CheckUiThread()
        {
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException($"{nameof(PopupDynamicWeighingEndResultScreenViewModel)} must be used on UI thread.");
            }
        }
    }
}
