/*
 * Handles the XP0400 command by restarting the load cell, if its connection is running, and then
 * rebooting the terminal through the reset service. Any argument is rejected with "L". A missing
 * operating system image installer service answers "I" before anything is restarted. A load cell
 * restart failure is logged and does not stop the terminal reboot.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Reset;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XP0400Action : ISicsCommandAction
	{
	    private readonly IResetService _resetService;
        private readonly ISerialRpcDevice _dlcDevice;
		private static readonly SicsCommandDescriptor XP0400Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0400");
		private static readonly ILog Logger = LogManager.GetLogger(typeof(XP0400Action));

		public XP0400Action(IResetService resetService, ISerialRpcDevice dlcDevice)
		{
	        _resetService = resetService;
            _dlcDevice = dlcDevice;
		}

		public void Execute(SicsCommand command, CommandSender responseSender)
		{
		    // XP0400 takes no arguments; any argument at all is answered with "L" and nothing is
		    // restarted.
		    if (command.ParseArgumentList().Count != 0)
			{
				responseSender(XP0400Descriptor.CommandName, "L");
				return;
			}
            var operatingSystemImageInstallerService = OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>();

		    if (operatingSystemImageInstallerService == null)
		    {
                responseSender(XP0400Descriptor.CommandName, "I");
                return;
		    }
		    // Only a running connection is restarted; in any other state the terminal reboots
		    // alone.
		    if (_dlcDevice.State == SerialRpcDeviceState.Running)
		    {
		        try
		        {
                    Logger.Debug("Restarting the loadcell...");
		            _dlcDevice.Device?.Restart();
		        }
		        catch (SpectraException e)
		        {
                    // Only SpectraException is caught here, so the terminal reboot below still
                    // runs; other exception types leave Execute before the reboot.
                    Logger.Warn("Error restarting the loadcell, continue restarting the terminal...", e);
		        }
		    }
            else
            {
                Logger.Info("No connection to loadcell, restarting terminal only...");
            }
            try
            {
                Logger.Debug("Restarting the terminal...");
                _resetService?.Reboot();
            }
		    catch (Win32Exception e)
		    {
                // A Win32Exception from the reboot is reported with "I"; when the reboot call
                // returns normally, this method sends no reply.
                Logger.Error("Error while restarting the terminal.", e);
                responseSender(XP0400Descriptor.CommandName, "I");
            }
		}

        public SicsCommandDescriptor Descriptor => XP0400Descriptor;
	}
}
