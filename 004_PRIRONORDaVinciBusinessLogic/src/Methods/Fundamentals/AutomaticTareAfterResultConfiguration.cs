/*
 * Holds one immutable flag for automatic tare after a result. ChangeAutomaticTareAfterResult
 * builds a new instance only when the value differs, so an unchanged call gives back the identical
 * object.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{

	public class AutomaticTareAfterResultConfiguration
	{
		public AutomaticTareAfterResultConfiguration(bool isAutomaticTareAfterResultEnabled)
		{
			IsAutomaticTareAfterResultEnabled = isAutomaticTareAfterResultEnabled;
		}

		public bool IsAutomaticTareAfterResultEnabled
		{
			get; 
			private set;
		}

		public AutomaticTareAfterResultConfiguration ChangeAutomaticTareAfterResult(bool newAutomaticTareAfterResult)
		{
			return (IsAutomaticTareAfterResultEnabled != newAutomaticTareAfterResult) ? new AutomaticTareAfterResultConfiguration(newAutomaticTareAfterResult) : this;
		}
	}
}
