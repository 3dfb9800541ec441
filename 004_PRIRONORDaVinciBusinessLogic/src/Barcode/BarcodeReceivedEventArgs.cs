using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Barcode
{
	/// <summary>
	/// Provides the barcode that has been received.
	/// </summary>
	public class BarcodeReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor for a BarcodeReceivedEventArgs instance.
		/// </summary>
		/// <param name="barcode">The received barcode.  Must not be null.</param>
		public BarcodeReceivedEventArgs(string barcode)
		{
			// Stored as given; null is not checked here despite the stated rule.
			Barcode = barcode;
		}

		/// <summary>
		/// The received barcode.
		/// </summary>
		public string Barcode { get; private set; }
	}
}
