/*
 * Raises HeadDisconnect with empty arguments each time DosingHeadDisconnect is called, doing
 * nothing when no handler is subscribed.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
	public class LabXDosingHeadDisconnectListener : ILabXDosingHeadDisconnectListener
	{
		public event EventHandler HeadDisconnect;

		public void DosingHeadDisconnect()
		{
			var handler = HeadDisconnect;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
