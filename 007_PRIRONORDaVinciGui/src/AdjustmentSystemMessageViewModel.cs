/*
 * Shows a system message whose text depends on an adjustment due date. The base class calls Update
 * with the name of the changed property, and this class decides whether only the description or
 * also the severity icon is recomputed.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentSystemMessageViewModel : SystemMessageViewModel
    {
        private static readonly ITypeDescriptor<AdjustmentSystemMessageViewModel> TypeDescriptor = GetTypeDescriptor<AdjustmentSystemMessageViewModel>();

        public AdjustmentSystemMessageViewModel( SystemMessage message, Action<SystemMessage> showDetailAction, Dispatcher dispatcher )
            : base( TypeDescriptor, message, showDetailAction, dispatcher )
        {
        }

        protected override void Update( String updatedPropertyName )
        {
            // The two due-date names refresh only the description text. Any other name, including
            // the String.Empty sent by Activate, refreshes the icon as well.
            switch ( updatedPropertyName )
            {
                case "AdjustmentDueDateDifference":
                case "IsAdjustmentDue":
                    UpdateTitle();
                    break;
                default:
                    UpdateTitle();
                    UpdateIcon();
                    break;
            }
        }
    }
}
