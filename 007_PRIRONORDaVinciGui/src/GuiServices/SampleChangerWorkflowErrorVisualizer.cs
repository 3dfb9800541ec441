/*
 * Shows localized warning message boxes for the sample changer through the common message box
 * service and reports back through an optional close callback. The not-ready message uses fixed
 * localization keys and offers only a Close button. The initialize warning instead goes through a
 * shared path. That path builds the title and two text areas from keys derived from an
 * InfoSystemMessageType value. It also adds a ServiceRequest button to Close, which opens a second
 * box with contact information.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices
{
	using System;
	using System.Collections.Generic;
	using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;

	/// <summary>
	/// Implementation of the <see cref="ISampleChangerWorkflowErrorVisualizer"/> interface.
	/// </summary>
	public class SampleChangerWorkflowErrorVisualizer : ISampleChangerWorkflowErrorVisualizer
	{
		#region Fields

		private readonly IWorker _guiWorker;
		private readonly ILocalization _localization;
		private readonly IMessageBoxGuiService _messageBoxGuiService;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleChangerWorkflowErrorVisualizer"/> class.
		/// </summary>
		/// <param name="guiWorker">The GUI worker instance.</param>
		/// <param name="localization">The localization instance.</param>
		/// <param name="messageBoxGuiService">The instance of the icommon message box gui service.</param>
		public SampleChangerWorkflowErrorVisualizer(IWorker guiWorker, ILocalization localization, IMessageBoxGuiService messageBoxGuiService)
		{
			_guiWorker = guiWorker.ThrowIfNull("guiWorker");
			_localization = localization.ThrowIfNull("localization");
			_messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
		}

		#endregion Constructor

		#region ISampleChangerWorkflowErrorVisualizer Members

		/// <summary>
		/// Shows the sample changer not ready message.
		/// </summary>
		/// <param name="closeAction">Close action that will be executed when this message box is closed.</param>
		public void ShowSampleChangerNotReadyMessage(Action closeAction)
		{
			// When called off the GUI worker's thread, the same call is queued onto that worker
			// through DoTask, and this invocation ends without showing anything itself.
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => this.ShowSampleChangerNotReadyMessage(closeAction));
				return;
			}

			var messageBoxTitle = _localization.Translate("{SampleChangerWorkflowStartNotYetInitializedTitle}");
			var messageBoxContent = _localization.Translate("{SampleChangerWorkflowStartNotYetInitializedMessage}");

			// Only Close is offered here, so the callback below has just one case to handle; a
			// null closeAction is allowed and simply skipped.
			var workactions = new List<Workaction>(new[] { Workaction.Close });

			var messageContent = new[] { new TextArea(new TextElement(messageBoxContent, 1, TextStyle.Normal)) };

			_messageBoxGuiService.ShowSmallMessageBox(messageBoxTitle, MessageBoxIcon.Warning, null, workactions, messageContent, workaction =>
				{
					if (workaction == Workaction.Close && closeAction != null)
					{
						closeAction();
					}
				});
		}

		/// <summary>
		/// Shows the sample changer initialize warning message.
		/// </summary>
		/// <param name="closeAction">Close action that will be executed when this message box is closed.</param>
		public void ShowSampleChangerInitializeWarningMessage(Action closeAction)
		{
			// Reuses the generic system-message path with the warning icon, so the localization
			// keys come from the SampleChangerNotHomedWarning name rather than fixed strings.
			ShowTwoAreaSystemInfoMessage(MessageBoxIcon.Warning, InfoSystemMessageType.SampleChangerNotHomedWarning, closeAction);
		}

		#endregion

		/// <summary>
		/// Title and content are both derived from the same message type, so adding a new type only
		/// needs matching language keys, not new code here.
		/// </summary>
		private void ShowTwoAreaSystemInfoMessage(MessageBoxIcon icon, InfoSystemMessageType systemMessageType, Action closeAction)
		{
			// Contains the language keys for the messages.
			// SystemMessageTitle
			// SystemMessageDescription
			// SystemMessageDescriptionDetails

			var messageBoxTitle = CreateSystemMessageTitle(systemMessageType);

			var messageBoxContent = CreateSystemMessageContentWithTwoAreas(systemMessageType);

			ShowSmallMessageBox(icon, messageBoxTitle, messageBoxContent, true, closeAction);
		}

		/// <summary>
		/// The Close button is always present; includeServiceRequestButton only decides whether
		/// ServiceRequest is appended after it.
		/// </summary>
		private void ShowSmallMessageBox(MessageBoxIcon icon, string messageBoxTitle, IEnumerable<TextArea> messageBoxContent, bool includeServiceRequestButton, Action closeAction)
		{
			var workactions = new List<Workaction>(new[] { Workaction.Close });
			if (includeServiceRequestButton)
			{
				workactions.Add(Workaction.ServiceRequest);
			}

			_messageBoxGuiService.ShowSmallMessageBox(messageBoxTitle, icon, null, workactions, messageBoxContent, workaction =>
			{
				// Choosing ServiceRequest shows the contact-info box and does not run closeAction;
				// only Close triggers it.
				if (workaction == Workaction.ServiceRequest)
				{
					var serviceRequestTitle = _localization.Translate("{ServiceRequestContactInfoTitle}");
					_messageBoxGuiService.ShowServiceRequestMessageBox(serviceRequestTitle, true);
				}

				if (workaction == Workaction.Close && closeAction != null)
				{
					closeAction();
				}
			});
		}

		private IEnumerable<TextArea> CreateSystemMessageContentWithTwoAreas(InfoSystemMessageType systemMessageType)
		{
			// The doubled braces leave one literal pair around the formatted name. For example,
			// SampleChangerNotHomedWarning yields the key
			// {SystemMessageDescriptionSampleChangerNotHomedWarning}, matching the brace style of
			// the fixed keys passed to Translate.
			var messageBoxContentDetail1 = _localization.Translate("{{SystemMessageDescription{0}}}".FormatInvariant(systemMessageType));
			var messageBoxContentDetail2 = _localization.Translate("{{SystemMessageDescriptionDetails{0}}}".FormatInvariant(systemMessageType));

			return new[]
					{
						new TextArea(new TextElement(messageBoxContentDetail1, 1, TextStyle.Normal)),
						new TextArea(new TextElement(messageBoxContentDetail2, 0, TextStyle.Normal))
					};
		}

		private String CreateSystemMessageTitle(InfoSystemMessageType systemMessageType)
		{
			// Follows the same key scheme as the content, giving {SystemMessageTitle<type name>}
			// for the box title.
			return _localization.Translate("{{SystemMessageTitle{0}}}".FormatInvariant(systemMessageType));
		}
	}
}
