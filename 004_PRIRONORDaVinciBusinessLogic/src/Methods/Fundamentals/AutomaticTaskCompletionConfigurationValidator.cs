/*
 * Rejects the one invalid combination of the task completion flags, enabled while not
 * configurable, with ArgumentOutOfRangeException; the other three combinations pass.
 */
using System;
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	public class AutomaticTaskCompletionConfigurationValidator : IMethodConfigurationValidator<AutomaticTaskCompletionConfiguration>
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
		public void Validate(AutomaticTaskCompletionConfiguration configuration)
		{
			if (!configuration.IsAutomaticTaskCompletionConfigurable && configuration.IsAutomaticTaskCompletionEnabled)
			{
				// The formatted value is always True here, since the branch requires the enabled
				// flag.
				string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}' is not allowed!", configuration.IsAutomaticTaskCompletionEnabled);
				throw new ArgumentOutOfRangeException("IsAutomaticTaskCompletionEnabled", message);
			}
		}
	}
}
