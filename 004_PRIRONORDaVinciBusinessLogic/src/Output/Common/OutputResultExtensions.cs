namespace PRIRONOR.DaVinci.BusinessLogic.Output.Common
{
	/// <summary>
	/// Provides a functionality to extend the <see cref="OutputResult"/> class.
	/// </summary>
	public static class OutputResultExtensions
	{
		/// <summary>
		/// Determines whether the specified result is an error.
		/// </summary>
		/// <param name="result">The result to check.</param>
		/// <returns>True when result is an error, otherwise False.</returns>
		public static bool IsError(this OutputResult result)
        {
            // Every value other than Completed counts as an error, so any newly added result value
            // is an error by default.
            return result != OutputResult.Completed;
        }
	}
}
