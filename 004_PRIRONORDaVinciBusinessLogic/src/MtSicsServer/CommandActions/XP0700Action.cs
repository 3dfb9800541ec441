/*
 * Handles the XP0700 command, which reports or reformats the bridge storage partitions held by
 * ILoadcellSettings. Without arguments it replies "A" followed by the partition count and the
 * valid-after-reset value. With one unsigned number it formats that many partitions. If no entry
 * failed, it marks the bridge type data as reset and reboots the terminal; otherwise it replies
 * "E" with the failure count.
 */
using System.Collections.Generic;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XP0700Action : ISicsCommandAction
	{
		#region Constants and Fields

		private static readonly ILog Log = LogManager.GetLogger(typeof(XP0700Action));

		private static readonly SicsCommandDescriptor XP0700Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0700");

		private readonly ILoadcellSettings _loadcellSettings;

		#endregion

		#region Constructors and Destructors

		public XP0700Action(ILoadcellSettings loadcellSettings)
		{
			_loadcellSettings = loadcellSettings;
		}

		#endregion

		#region Public Properties

		public SicsCommandDescriptor Descriptor
		{
			get
			{
				return XP0700Descriptor;
			}
		}

		#endregion

		#region Public Methods and Operators

		public void Execute(SicsCommand command, CommandSender responseSender)
		{
			IList<string> arguments = command.ParseArgumentList();
			if (arguments.Count == 0)
			{
				uint numPartitions, validAfterReset;
				_loadcellSettings.GetStoragePartitions(out numPartitions, out validAfterReset);
				responseSender.Invoke(XP0700Descriptor.CommandName, string.Format(CultureInfo.InvariantCulture, "A {0} {1}", numPartitions, validAfterReset));
				return;
			}

			if (arguments.Count == 1)
			{
				uint? numPartitions = NumberHelper.ParseUInt(arguments[0]);
				if (numPartitions != null)
				{
					Log.WarnFormat("Formatting bridge partitions {0}", numPartitions);
					uint failedEntriesCount = _loadcellSettings.FormatStoragePartitions(numPartitions.Value);
					// A zero failure count means success: the reset flag is set before Reboot and
					// no reply is sent. Three failed entries, for example, give "E 3" instead.
					if (failedEntriesCount == 0)
					{
						BusinessLogicFlags.IsBridgeTypeDataReset = true;
						Reboot();
					}
					else
					{
						responseSender.Invoke(XP0700Descriptor.CommandName, string.Format(CultureInfo.InvariantCulture, "E {0}", failedEntriesCount));
					}

					return;
				}
			}

			// Reached for two or more arguments, or for an argument that ParseUInt cannot turn
			// into a number.
			responseSender.Invoke(XP0700Descriptor.CommandName, "L");
		}

		#endregion

		#region Methods

		/// <summary>
		/// Internal and virtual, so a subclass in the same assembly can replace the reboot through
		/// IPowerControlService.
		/// </summary>
		internal virtual void Reboot()
		{
			OperatingSystemServicesLocator.Current.GetInstance<IPowerControlService>().Reboot();
		}

		#endregion
	}
}
