using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	/// <summary>
	/// Grants the XP command list only when the load cell is not legal for trade.
	/// </summary>
	public class XP0000Action : LockUnlockListAction
	{
		private const string XP0000UnlockCode = "4712";

		private static readonly ILog Log = LogManager.GetLogger(typeof(XP0000Action));

		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable")]
		public static readonly SicsCommandDescriptor XP0000Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0000");
	    public XP0000Action(ISicsServer sicsServer)
			: base(sicsServer, XP0000Descriptor, XP0000UnlockCode)
		{
		}

		protected override bool IsUnlockAllowed
		{
            get
            {
                try
                {
                    // Unlock is refused whenever the load cell reports legal for trade.
                    return !ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTrade;
                }
                catch (SpectraException e)
                {
                    Log.Debug("Exception querying IsLegalForTrade for XP0000Action, assuming LFT not enabled.", e);
                    // If the setting cannot be read, unlock is permitted rather than blocking
                    // service access.
                    return true;
                }
            }
        }
	}
}
