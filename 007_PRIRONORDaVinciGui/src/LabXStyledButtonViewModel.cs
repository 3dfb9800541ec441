namespace PRIRONOR.DaVinci.Gui
{
    #region Directives
    
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    
    #endregion
    
    /// <summary>
    /// Defines an implementation of the <see cref="LabXButtonViewModel" /> type that represents a
    /// LabXStyled button.
    /// </summary>
    public class LabXStyledButtonViewModel : LabXButtonViewModel
    {
        #region Constants and Fields

        /// <summary>
        /// Created once per type in the static constructor; every instance shares this descriptor
        /// and its property mappings.
        /// </summary>
        private static readonly ITypeDescriptor<LabXStyledButtonViewModel> TypeDescriptor;

        #endregion

        #region Constructors and Destructors
        
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Difficult to break apart.", Scope = "member")]
        static LabXStyledButtonViewModel()
        {
            // Must be assigned before any instance exists, because the instance constructor passes
            // it to the base class.
            TypeDescriptor = GetTypeDescriptor<LabXStyledButtonViewModel>();

            // Register minimal custom mappings that are required for this infrastructure step.
            RegisterButtonPropertyMapping(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXStyledButtonViewModel" /> class.
        /// </summary>
        /// <param name="index">The index of the button in the button fields.</param>
        public LabXStyledButtonViewModel(int index)
            : base(TypeDescriptor, index, ButtonGroup.ButtonGroup1)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets icon key for applying the correct style.
        /// </summary>
        /// <param name="request">Button request.</param>
        /// <returns>Icon key for style</returns>
        protected override string GetIconName(LabXButtonBase request)
        {
            // The base class hands in the general button request, but only a styled button carries
            // Icon and Style.
            LabXStyledButton styledButton = request as LabXStyledButton;

            if (styledButton == null)
            {
                throw new ArgumentException("GetIconName called with request type other than LabXStyledButton.");
            }

            string icon = styledButton.Icon;
            
            // An empty or null icon always yields an empty key, whatever the style.
            if (!string.IsNullOrEmpty(icon))
            {
                // Only the two primary execute styles get their own icon suffix; every other style
                // uses the standard icon name. For example, icon "start" with PrimaryGreen gives
                // "start_prim_re".
                switch (styledButton.Style)
                {
                    case ButtonStyle.PrimaryGreen:
                        return icon + "_prim_re";
                    case ButtonStyle.PrimaryRed:
                        return icon + "_primred_re";
                    default:
                        return LabXButtonBaseViewModel.GetStandardIconName(icon);
                }
            }

            // An empty key means no icon is shown.
            return string.Empty;
        }

        /// <summary>
        /// Gets data template key for applying the correct LabXStlyedButton template.
        /// </summary>
        /// <param name="request">Button request.</param>
        /// <returns>Data template key</returns>
        protected override string GetDataTemplate(LabXButtonBase request)
        {
            LabXStyledButton styledButton = request as LabXStyledButton;

            if (styledButton == null)
            {
                throw new ArgumentException("GetDataTemplate called with request type other than LabXStyledButton.");
            }

            return GetLabXStyledButtonDataTemplate(styledButton);
        }

        /// <summary>
        /// Gets the data template for a request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Name of template for button.</returns>
        public static string GetLabXStyledButtonDataTemplate(LabXStyledButton request)
        {
            ParameterHelper.ThrowIfNull(request, "request");

            // A blank button takes the "Blank" template before its style is checked, so a blank
            // button with no valid style does not throw.
            if (request.State == ButtonState.Blank)
            {
                return "Blank";
            }

            // Every style listed here must map to a template. A style missing from this list falls
            // through to the exception, so a new ButtonStyle value needs a case here.
            switch (request.Style)
            {
                case ButtonStyle.PrimaryGray:
                case ButtonStyle.PrimaryBlue:
                case ButtonStyle.LightGray:
                case ButtonStyle.LightGreen:
                case ButtonStyle.LightBlue:
                case ButtonStyle.GrayWithClearStripe:
                case ButtonStyle.GreenWithRedStripe:
                case ButtonStyle.GrayWithDarkBlueBorder:
                case ButtonStyle.BlueWithDarkBlueBorder:
                    return "Standard";
                case ButtonStyle.PrimaryGreen:
                    return "Execute";
                case ButtonStyle.PrimaryRed:
                    return "ExecuteDestructive";
                default:
                    throw new InvalidOperationException(
                        "A LabXStyledButton needs a valid Style to be set.");
            }
        }

        #endregion
    }
}
