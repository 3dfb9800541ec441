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
		Timer,
		NotDefined,
		Auto,
		ForceRestart,
		Scheduled,
		Direct,
		SicsCommand,
		ManualSelection,
		Calibration,
		Service,
		System,
		Verification,
		// Schedule settings exchanged with LabX.
		Never,
		Minute,
		Hourly,
		Daily,
		WeighingStart,
		BeforeWeighing,
		// Other names callers use for the values above.
		None = NotDefined,
		Time = Timer,
		Automatic = Auto,
		User = Manual,
		Security = 21,
	}
}
