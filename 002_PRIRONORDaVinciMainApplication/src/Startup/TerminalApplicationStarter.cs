/*
 * A terminal starter that adds an internal SD card check to directory initialization. When the
 * card is not Available, it shows a bold error on the start screen, sets the status light to
 * full-brightness red, and blocks the thread forever. Startup never continues past this step.
 */
using System.Drawing;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.MainApplication.Startup
{
	internal class TerminalApplicationStarter : ApplicationStarterBase
	{
		public TerminalApplicationStarter(IocContainer container)
			: base(container)
		{
		}

		public override void InitializeDirectories()
		{
			base.InitializeDirectories();
			// Runs after the base step, so the FileSystem catalog exists when the SD card root is
			// read.
			CheckInternalSdCard();
		}

		private void CheckInternalSdCard()
		{
			var sdCardLocation = new StorageLocation(FileSystem.Catalog.InternalSdCardRoot, 99);
			StorageLocationStatus status = sdCardLocation.CheckStatus();
			string text = string.Empty;
			switch (status)
			{
				case StorageLocationStatus.NotAvailable:
					text = "No SD card found";
					break;
				case StorageLocationStatus.Corrupt:
					text = "SD card seems to be corrupt";
					break;
				case StorageLocationStatus.Full:
					text = "SD card seems to be full";
					break;
				case StorageLocationStatus.WriteProtected:
					text = "SD card seems to be write protected";
					break;
				case StorageLocationStatus.Available:
					break;
				default:
					text = "Unknown SD card state";
					break;
			}
			// An available card returns immediately. Every other status, including unknown ones,
			// falls through to the error display.
			if (status == StorageLocationStatus.Available)
			{
				return;
			}
			StartScreen.Bold = true;
			StartScreen.DisplayText("Initial hardware check failed - " + text + "\n\nPlease power the balance off and on again. If the error continues to exist, contact your Contoso service representative.");
			IStatusLightService statusLightService = OperatingSystemServicesLocator.Current.GetInstance<IStatusLightService>();
			statusLightService.Brightness = 255;
			statusLightService.Color = Color.FromArgb(255, 0, 0);
			// This loop never exits; only the power cycle that the message asks for recovers the
			// terminal.
			while (true)
			{
				Thread.Sleep(10000);
			}
		}
	}
}
