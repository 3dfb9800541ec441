/*
 * Turns a set of device state messages into text areas and shows them in one service message box.
 * The id of that box is kept, so each new Show replaces the previous box and Hide can close it.
 * Each message contributes its description, a device/source/event line and an icon chosen by its
 * level. The title icon reflects the most severe level present. An empty input yields a single
 * translated "no errors" entry instead.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.DeviceState;
using PRIRONOR.DaVinci.Devices.DeviceState.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Service
{
	public class ShowDeviceErrorsDialog
	{
		
		private readonly IMessageBoxGuiService _messageBoxGuiService;
		
		private readonly ILocalization _localization;

		/// <summary>
		/// Guid.Empty means no box is open; ShowDeviceErrorMessageBox sets this and Hide resets it.
		/// </summary>
		private Guid _messageBoxId;

		public ShowDeviceErrorsDialog(IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
		{
			_messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
			_localization = localization.ThrowIfNull("localization");

			_messageBoxId = Guid.Empty;
		}

		public void Show(IEnumerable<DeviceStateMessage> deviceStateMessages, Action finished)
		{
			var content = deviceStateMessages
				.Select(deviceStateMessage =>
				{
					var description = new TextElement(StringHelper.Format("{0}", deviceStateMessage.Description));
					return new TextArea(description, new TextElement(StringHelper.Format("Device: {0} / Source: {1} / Event: {2}", deviceStateMessage.DeviceTypeName, deviceStateMessage.Source, deviceStateMessage.Event), 1, TextStyle.Emphasize), GetContentIcon(deviceStateMessage.Level));
				}).ToList();

			if (!content.Any())
			{
				content.Add(new TextArea(new TextElement(_localization.Translate("{ServiceGuiServiceDeviceErrorNoErrors}"))));
			}

			// The message sequence is enumerated again here by GetTitleIcon, after ToList above.
			// With no messages it returns an empty icon name.
			ShowDeviceErrorMessageBox(content, GetTitleIcon(deviceStateMessages), finished);
		}

		private void ShowDeviceErrorMessageBox(IEnumerable<TextArea> content, string icon, Action finished)
		{
			// Closes a box left from an earlier Show before opening the new one; the stored id is
			// then overwritten rather than reset.
			if (_messageBoxId != Guid.Empty)
			{
				_messageBoxGuiService.HideMessageBox(_messageBoxId);
			}

			_messageBoxId = _messageBoxGuiService.ShowServiceDeviceErrorsMessageBox(_localization.Translate("{ServiceGuiServiceDeviceErrorTitle}"),icon,content, () =>
			{
				// finished is optional; with null the close callback does nothing.
				if (finished != null)
				{
					finished();
				}
			});
		}

		public void Hide(Action finished)
		{
			if (_messageBoxId != Guid.Empty)
			{
				_messageBoxGuiService.HideMessageBox(_messageBoxId);
				_messageBoxId = Guid.Empty;
			}
			// finished runs even when no box was open, so the caller gets its callback either way.
			if (finished != null)
			{
				finished();
			}
		}

		private static string GetContentIcon(DeviceStateLevel deviceStateLevel)
		{
			switch (deviceStateLevel)
			{
				case DeviceStateLevel.Error:
				case DeviceStateLevel.Fatal:
					return "message_critical_contentpanel_re";

				case DeviceStateLevel.Warning:
					return "message_warning_contentpanel_re";

				case DeviceStateLevel.Info:
					return "message_information_contentpanel_re";
			}

			// Levels other than the four listed get an empty icon name.
			return string.Empty;
		}

		private static string GetTitleIcon(IEnumerable<DeviceStateMessage> deviceStateMessages)
		{
			// Checks run from most to least severe, so one Warning plus one Error message yields
			// the critical title icon.
			if (deviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Fatal || deviceStateMessage.Level == DeviceStateLevel.Error))
			{
				return "message_critical_titlebar_re";
			}
			if (deviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Warning))
			{
				return "message_warning_titlebar_re";
			}
			if (deviceStateMessages.Any(deviceStateMessage => deviceStateMessage.Level == DeviceStateLevel.Info))
			{
				return "message_information_titlebar_re";
			}
			return string.Empty;
		}
	}
}
