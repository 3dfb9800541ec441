/*
 * Drives a wizard step that shows the Gryphon 4100 barcode view and reports Next or Cancel through
 * an action supplied by Update. Update must run before the step is entered, because OnEnterContext
 * throws when no action is set, and it also sets whether Cancel and Next are enabled. Back and
 * Confirm are hidden and throw if invoked, and Reattached enables Next again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;


namespace PRIRONOR.DaVinci.Gui
{
    public class PeripheralWizardGryphon4100BarcodeViewModel : PeripheralWizardViewModelBase
    {

        #region Constructors and Static Constructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PeripheralWizardGryphon4100BarcodeViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PeripheralWizardGryphon4100BarcodeViewModel>();
            MapProperties(TypeDescriptor);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PeripheralWizardGryphon4100BarcodeViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Back is hidden, which matches HandleBackCommand throwing.
            IsBackWorkactionVisible = false;
        }

        #endregion

        #region Fields

        private static readonly ITypeDescriptor<PeripheralWizardGryphon4100BarcodeViewModel> TypeDescriptor;
        /// <summary>
        /// Set by Update and checked in OnEnterContext, so Cancel and Next have an action to call
        /// once the step is entered.
        /// </summary>
        private Action<PeripheralWizardResult> _actionOnResult;

        #endregion

        #region Properties, Indexers
        
        public override bool IsBackWorkactionVisible { get; protected set; }

        public override bool IsConfirmWorkactionVisible
        {
            get { return false; }
        }

        #endregion

        #region Methods

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            // Checked after the base call but before the view is shown, so a missing action fails
            // without showing the view.
            if (_actionOnResult == null)
            {
                throw new InvalidOperationException("Action to execute on this peripheral wizard step result must be defined");
            }

            ShowView(ViewKeys.PeripheralWizardGryphon4100Barcode, navigationTicket);
        }

        protected override void HandleCancelCommand()
        {
            // The context is left before the result is reported, the same order as in Next.
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Cancel);
        }

        protected override void HandleBackCommand()
        {
            throw new InvalidOperationException("Back command is not available");
        }

        protected override void HandleNextCommand()
        {
            LeaveContext();
            _actionOnResult(PeripheralWizardResult.Next);
        }

        protected override void HandleConfirmCommand()
        {
            throw new InvalidOperationException("Confirm command is not available");
        }

        protected override void ReleaseResources()
        {
        }

        /// <summary>
        /// Passing false for isNextWorkactionEnabled keeps Next disabled until Reattached is
        /// called.
        /// </summary>
        public void Update(Action<PeripheralWizardResult> actionOnResult, bool isCancelingPossible, bool isNextWorkactionEnabled)
        {
            IsCancelWorkactionEnabled = isCancelingPossible;
            _actionOnResult = actionOnResult;
            IsNextWorkactionEnabled = isNextWorkactionEnabled;
        }

        public void Reattached()
        {
            // Only enables Next; the cancel setting and the action from Update stay as they were.
            IsNextWorkactionEnabled = true;
        }

        #endregion
    }
}
