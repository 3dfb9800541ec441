namespace PRIRONOR.DaVinci.Devices.Loadcell
{
	using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;


	/// <summary>
	/// Class that exposes methods that are extensions for <see cref="LftMode"/>
	/// </summary>
	public static class LoadcellSettingsExtensions
	{
		/// <summary>
		/// Checks if a given Loadcell-settings is legal for trade
		/// </summary>
		/// <param name="lftMode">The <see cref="LftMode" /> being checked for legality for trade</param>
		/// <returns>True if the loadcell settings are legal for trade. Else, false</returns>
		public static bool IsLegalForTrade(this LftMode lftMode)
		{
			// Values 0 and 1 count as not legal for trade; every higher value counts as legal, so
			// new modes above 1 are treated as legal automatically.
			return (ushort)lftMode > 1;
		}
	}
}
