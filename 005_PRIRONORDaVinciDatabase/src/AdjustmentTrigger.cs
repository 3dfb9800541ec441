namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// What started an adjustment.
	/// </summary>
	public enum AdjustmentTrigger
	{
		Manual,
		PowerOn,
		Temperature,
		Timer
	}
}
