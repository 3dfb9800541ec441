/*
 * Immutable pair of flags: whether automatic task completion may be configured, and whether it is
 * switched on. Each Change method copies the other flag into a new instance when its own value
 * differs, and returns the same instance otherwise. No rule between the two flags is enforced
 * here; AutomaticTaskCompletionConfigurationValidator rejects the enabled-but-not-configurable
 * case.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{

	public class AutomaticTaskCompletionConfiguration
	{
		public AutomaticTaskCompletionConfiguration(bool isAutomaticTaskCompletionConfigurable, bool isAutomaticTaskCompletionEnabled)
		{
			IsAutomaticTaskCompletionConfigurable = isAutomaticTaskCompletionConfigurable;
			IsAutomaticTaskCompletionEnabled = isAutomaticTaskCompletionEnabled;
		}

		public bool IsAutomaticTaskCompletionConfigurable
		{
			get;
			private set;
		}

		public bool IsAutomaticTaskCompletionEnabled
		{
			get;
			private set;
		}

		public AutomaticTaskCompletionConfiguration ChangeAutomaticTaskCompletionConfigurable(bool isAutomaticTaskCompletionConfigurable)
		{
			return (IsAutomaticTaskCompletionConfigurable != isAutomaticTaskCompletionConfigurable) ? new AutomaticTaskCompletionConfiguration(isAutomaticTaskCompletionConfigurable, IsAutomaticTaskCompletionEnabled) : this; 
		}

		public AutomaticTaskCompletionConfiguration ChangeAutomaticTaskCompletionEnabled(bool isAutomaticTaskCompletionEnabled)
		{
			return (IsAutomaticTaskCompletionEnabled != isAutomaticTaskCompletionEnabled) ? new AutomaticTaskCompletionConfiguration(IsAutomaticTaskCompletionConfigurable, isAutomaticTaskCompletionEnabled) : this; 
		}
	}
}
