/*
 * Exposes message boxes, credential and password dialogs, selection lists, status bars and
 * system-message views as extension methods on NavigatableViewModel. Each method resolves a GUI
 * service from ServiceLocator.Default when it is called and hands its arguments on with few or no
 * changes. The view model receiver is never read; it only lets view models call these helpers as
 * if they were instance methods. Some message box and status bar methods resolve a keyed
 * registration ("MessageBoxGuiServiceLabX", "StatusBarServiceStandalone" or
 * "StatusBarServiceLabX") instead of the unkeyed one. Nothing is stored between calls, so every
 * call relies on the container already holding the needed registrations.
 */
using System;
using System.Net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Static holder with no fields. Each method does one service lookup, except HideAllStatusBars,
    /// which does two, and then delegates. Every method is marked Obsolete and names the service to
    /// inject instead.
    /// </summary>
    public static class ServicesExtensions
    {
        /// <summary>
        ///     Shows a small messagebox with an icon
        /// </summary>
        /// <param name="navigatableViewModel">Caller</param>
        /// <param name="title">Title</param>
        /// <param name="icon">Icon</param>
        /// <param name="primaryWorkaction">Primary Workaction</param>
        /// <param name="workaction">Workaction</param>
        /// <param name="content">Text areas with font style</param>
        /// <param name="resultCallback">Callback</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
            string icon, Workaction primaryWorkaction, Workaction workaction, System.Collections.Generic.IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            // The unkeyed IMessageBoxGuiService is looked up on every call rather than cached, so
            // the container decides at each call which instance answers. This overload takes a
            // string icon and a single secondary Workaction. The other overload of the same name
            // takes a MessageBoxIcon and a sequence of Workactions.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(title, icon, primaryWorkaction, workaction, content, resultCallback);
        }

        /// <summary>
        /// Same shape as the string-icon ShowSmallMessageBoxStandalone, but it targets the message
        /// box service registered under the LabX key rather than the default one.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService with key Names.MessageBoxGuiServiceLabXName instead")]
        public static void ShowSmallLabXMessageBox(this NavigatableViewModel navigatableViewModel, string title,
            string icon, Workaction primaryWorkaction, Workaction workaction, System.Collections.Generic.IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            // The key is matched as a plain string against the name used at registration, so a
            // mismatch only shows up when this lookup runs, not at build time.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX").ShowSmallMessageBox(title, icon, primaryWorkaction, workaction, content, resultCallback);
        }

        /// <summary>
        ///     Shows a small messagebox with an icon
        /// </summary>
        /// <param name="navigatableViewModel">Caller</param>
        /// <param name="title">Title</param>
        /// <param name="icon">Icon</param>
        /// <param name="primaryWorkaction">Primary Workaction</param>
        /// <param name="workactions">Workactions</param>
        /// <param name="content">Content</param>
        /// <param name="resultCallback">Callback</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
                                                MessageBoxIcon icon, Workaction primaryWorkaction, System.Collections.Generic.IEnumerable<Workaction> workactions, System.Collections.Generic.IEnumerable<TextArea> content, Action<Workaction> resultCallback)
        {
            // Passes the MessageBoxIcon and the whole Workaction sequence through unchanged.
            // Nothing is returned, so resultCallback is the caller's only link to what happens
            // after the box is shown.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowSmallMessageBox(title, icon, primaryWorkaction, workactions, content, resultCallback);
        }

        /// <summary>
        ///     Shows a extra small messagebox with an icon
        /// </summary>
        /// <param name="navigatableViewModel">Caller</param>
        /// <param name="title">Title</param>
        /// <param name="icon">Icon</param>
        /// <param name="primaryWorkaction">Primary Workaction</param>
        /// <param name="workactions">Workactions</param>
        /// <param name="content">Content</param>
        /// <param name="resultCallback">Callback</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowExtraSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
            MessageBoxIcon icon, Workaction primaryWorkaction, System.Collections.Generic.IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            // The extra small variant takes its content as one plain string instead of TextArea
            // items. This overload, with a MessageBoxIcon, returns void, while the overload with a
            // string icon returns the service's Guid. C# chooses between them by the icon
            // argument's type, since return types play no part in overload resolution.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, resultCallback);
        }

        /// <summary>
        /// Keyed LabX counterpart of the string-icon extra small message box, sending the same
        /// arguments to the registration named "MessageBoxGuiServiceLabX".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static void ShowExtraSmallLabXMessageBox(this NavigatableViewModel navigatableViewModel, string title,
                                                string icon, Workaction primaryWorkaction, System.Collections.Generic.IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            // The string-icon ShowExtraSmallMessageBox call yields a Guid, as the unkeyed overload
            // below shows by returning it. This wrapper drops that Guid, so callers of this
            // variant get no id for the box they opened.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX").ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, resultCallback);
        }

        /// <summary>
        /// The only extra small wrapper that hands the service's Guid back to its caller.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IMessageBoxGuiService instead")]
        public static Guid ShowExtraSmallMessageBoxStandalone(this NavigatableViewModel navigatableViewModel, string title,
            string icon, Workaction primaryWorkaction, System.Collections.Generic.IEnumerable<Workaction> workactions, string content, Action<Workaction> resultCallback)
        {
            // The Guid is returned exactly as the unkeyed service produced it.
            return ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, icon, primaryWorkaction, workactions, content, resultCallback);
        }
     
        /// <summary>
        /// Opens a credential dialog through ICredentialGuiService. The existing credential and the
        /// verification delegate are passed as given, so how they are applied is decided by that
        /// service. The outcome comes back as a Workaction and a NetworkCredential through
        /// callback.
        /// </summary>
        [Obsolete("Inject and use ICredentialGuiService instead")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel")]
        public static void ShowCredentialPopup(this NavigatableViewModel navigatableViewModel, string title, NetworkCredential existingCredential, Func<NetworkCredential, bool> credentialVerification, Action<Workaction, NetworkCredential> callback)
        {
            // The title, existing credential, verification delegate and callback are forwarded in
            // the same order.
            ServiceLocator.Default.GetInstance<ICredentialGuiService>().ShowDialog(title, existingCredential, credentialVerification,  callback);
        }

        /// <summary>
        /// Three-argument form of ShowPasswordChange. It calls the service overload that takes no
        /// isCancelEnabled, so whether cancel is offered is left to that overload.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IPasswordService instead")]
        public static void ShowPasswordChange(this NavigatableViewModel navigatableViewModel, string title, PasswordVerification verification, Action<Workaction, string> callback)
        {
            // The outcome reaches the caller as a Workaction and a string through callback.
            // Nothing is returned here.
            ServiceLocator.Default.GetInstance<IPasswordService>().ShowChangePasswordDialog(title, verification, callback);
        }

        /// <summary>
        /// Same as the overload above, except that the caller decides isCancelEnabled explicitly
        /// and it is passed through as the last argument.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IPasswordService instead")]
        public static void ShowPasswordChange(this NavigatableViewModel navigatableViewModel, string title,  PasswordVerification verification, Action<Workaction, string> callback, bool isCancelEnabled)
        {
            ServiceLocator.Default.GetInstance<IPasswordService>().ShowChangePasswordDialog(title, verification, callback, isCancelEnabled);
        }

        /// <summary>
        /// String-based selection. The items to show and the current value are forwarded together,
        /// and the service reports back through a callback taking a string and a bool.
        /// </summary>
        [Obsolete("Inject and use ISelectionService instead")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        public static void ShowSelection(this NavigatableViewModel navigatableViewModel, string title, System.Collections.Generic.IEnumerable<string> items, string current, Action<string, bool> resultCallback)
        {
            // Items are passed on as the same IEnumerable the caller gave. Nothing here copies or
            // enumerates them.
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(title, items, current, resultCallback);
        }

        /// <summary>
        /// Overload based on SelectionItem. It has no current argument, and its callback receives a
        /// sequence of SelectionItem, so this form can report more than one item back.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use ISelectionService instead")]
        public static void ShowSelection(this NavigatableViewModel navigatableViewModel, string title, System.Collections.Generic.IEnumerable<SelectionItem> items, Action<System.Collections.Generic.IEnumerable<SelectionItem>, bool> resultCallback)
        {
            // The unkeyed ISelectionService is used for both selection overloads.
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(title, items, resultCallback);
        }

        /// <summary>
        /// Shows a status message on the service registered as "StatusBarServiceStandalone" and
        /// returns the Guid that service issues. Keep the Guid to pass to HideStandaloneStatusBar,
        /// which looks up the same key.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static Guid ShowStandaloneStatusBar(this NavigatableViewModel navigatableViewModel, StatusBarMode mode, string message)
        {
            // The Guid comes straight from ShowStatus; this wrapper does not inspect or keep it.
            return ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").ShowStatus(mode, message);
        }

        /// <summary>
        /// LabX twin of ShowStandaloneStatusBar. Its Guid pairs with HideLabXStatusBar, since the
        /// two keys select separate registrations.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
           MessageId = "navigatableViewModel",
           Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static Guid ShowLabXStatusBar(this NavigatableViewModel navigatableViewModel, StatusBarMode mode, string message)
        {
            // Looks up the "StatusBarServiceLabX" registration on every call.
            return ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceLabX").ShowStatus(mode, message);
        }

        /// <summary>
        /// Progress form of the standalone status bar. It forwards mode, message, button text and
        /// button callback, and returns the Guid that ShowProgress gives.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static Guid ShowStandaloneProgressStatusBar(this NavigatableViewModel navigatableViewModel, StatusBarMode mode, string message, string buttonText, Action buttonCallback)
        {
            // The second argument of ShowProgress is fixed to false here, so callers cannot choose
            // it through this wrapper.
            return ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").ShowProgress(mode, false, message, buttonText, buttonCallback);
        }

        /// <summary>
        /// Hides one status entry by id. Ids come from ShowStandaloneStatusBar or
        /// ShowStandaloneProgressStatusBar, because this method resolves the same
        /// "StatusBarServiceStandalone" key.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static void HideStandaloneStatusBar(this NavigatableViewModel navigatableViewModel, Guid id)
        {
            // The id is forwarded unchanged; what happens for an unknown or already hidden id is
            // decided by the service.
            ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").Hide(id);
        }

        /// <summary>
        /// Hides one entry on the LabX status bar service, by an id returned from
        /// ShowLabXStatusBar.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static void HideLabXStatusBar(this NavigatableViewModel navigatableViewModel, Guid id)
        {
            // Uses the "StatusBarServiceLabX" key, matching ShowLabXStatusBar.
            ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceLabX").Hide(id);
        }

        /// <summary>
        /// Clears both keyed status bar services. Other status bar registrations are not touched.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static void HideAllStatusBars(this NavigatableViewModel navigatableViewModel)
        {
            // Standalone is cleared first. If this lookup or HideAll throws, the LabX line below
            // is never reached.
            ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").HideAll();
            // LabX is cleared second, after the Standalone service has finished.
            ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceLabX").HideAll();
        }

        /// <summary>
        /// Reports only the Standalone service's IsAnyShown. Status bars opened through the LabX
        /// methods are not counted.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use IStatusBarService instead")]
        public static bool IsAnyStandaloneStatusBarShown(this NavigatableViewModel navigatableViewModel)
        {
            // The property is read from a fresh lookup on each call, so the result reflects
            // whichever instance the container returns at that moment.
            return ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").IsAnyShown;
        }

        /// <summary>
        /// Shows the system message summary through the unkeyed ISystemMessageGuiService.
        /// HideSystemMessagesSummary is its counterpart.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use ISystemMessageGuiService instead")]
        public static void ShowSystemMessagesSummary(this NavigatableViewModel navigatableViewModel)
        {
            // Takes no arguments, so what the summary lists is decided by the service.
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().ShowSummary();
        }

        /// <summary>
        /// Counterpart of ShowSystemMessagesSummary; it resolves the same unkeyed service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        [Obsolete("Inject and use ISystemMessageGuiService instead")]
        public static void HideSystemMessagesSummary(this NavigatableViewModel navigatableViewModel)
        {
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().HideSummary();
        }

        /// <summary>
        /// Shows a single SystemMessage. The returnToSummary flag is passed through unchanged, and
        /// its effect lies in ISystemMessageGuiService.
        /// </summary>
        [Obsolete("Inject and use ISystemMessageGuiService instead")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "navigatableViewModel",
            Justification = "Extension method needs this reference, although it is unused")]
        public static void ShowSystemMessage(this NavigatableViewModel navigatableViewModel, SystemMessage systemMessage, bool returnToSummary)
        {
            // Message and flag are forwarded in the same order, and nothing is returned.
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().Show(systemMessage, returnToSummary);
        }
    }
}
