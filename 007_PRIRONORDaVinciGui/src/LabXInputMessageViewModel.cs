/*
 * Drives the input variant of the LabX message screen, reusing the base message view model's child
 * view models and lifetime. It shows the input-screen views and routes each button input to a
 * caller-set action instead of an input notification.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using System;

namespace PRIRONOR.DaVinci.Gui
    {
    public class LabXInputMessageViewModel :
        LabXMessageViewModel
        {
        #region Constructor / Destructor

        /// <summary>
        /// Passes its own scroll area name, which the base class hands to the user message view
        /// model it creates in OnEnterContext.
        /// </summary>
        public LabXInputMessageViewModel(IContext context, INavigationRoot navigationRoot)
            : base(context, navigationRoot, "LabXInputMessageScrollArea")
            {
            }

        #endregion

        #region Public Properties

        public Action HandleInputAction { get; set; }

        #endregion

        #region ILabXWindowViewModel<ShowMessageScreenRequest> Member

        public override void Update(ShowMessageScreenRequest message)
            {
            WindowId = message.WindowId;

            UserMessageViewModel.Update(message.Message);

            WorkactionAreaViewModel.Update(message.Context.BottomButtons);
            }

        public override void Show(NavigationTicket navigationTicket)
            {
            // The main input view gets the caller's ticket and the embedded user message view gets
            // the empty ticket; the base OnLeaveContext hides both keys.
            ShowView(ViewKeys.LabXInputMessage, navigationTicket);
            ShowView(ViewKeys.LabXUserMessageInInputScreen, NavigationTicket.EmptyTicket);
            }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns true whether or not an action is set, and sends nothing to InputNotifier.
        /// </summary>
        protected override bool HandleInputData(LabXElementInputData inputData)
            {
            if (HandleInputAction != null)
                HandleInputAction();

            return true;
            }
        #endregion
        }
    }
