/*
 * Handles the XP0701 command, which formats the bridge's application parameter partitions and then
 * reboots the terminal. The command takes no arguments, and any argument is answered with "L".
 */
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XP0701Action : ISicsCommandAction
	{
		#region Constants and Fields

		private static readonly ILog Log = LogManager.GetLogger(typeof(XP0701Action));

		private static readonly SicsCommandDescriptor XP0701Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0701");

		private readonly ILoadcellSettings _loadcellSettings;

		#endregion

		#region Constructors and Destructors

		public XP0701Action(ILoadcellSettings loadcellSettings)
		{
			_loadcellSettings = loadcellSettings;
		}

		#endregion

		#region Public Properties

		public SicsCommandDescriptor Descriptor
		{
			get
			{
				return XP0701Descriptor;
			}
		}

		#endregion

		#region Public Methods and Operators

		public void Execute(SicsCommand command, CommandSender responseSender)
		{
			IList<string> arguments = command.ParseArgumentList();
			if (arguments.Count == 0)
			{
				try
				{
					Log.Warn("Formatting bridge application parameter partitions");
					// If formatting throws LoadcellSettingsUnknownErrorException, Reboot is
					// skipped and "E" is replied. On success no reply is sent before the reboot.
					// Other exception types are not caught here.
					_loadcellSettings.FormatApplicationStoragePartitions();
					Reboot();
				}
				catch (LoadcellSettingsUnknownErrorException)
				{
					responseSender.Invoke(XP0701Descriptor.CommandName, "E");
				}
			}
			else
			{
				responseSender.Invoke(XP0701Descriptor.CommandName, "L");
			}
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
