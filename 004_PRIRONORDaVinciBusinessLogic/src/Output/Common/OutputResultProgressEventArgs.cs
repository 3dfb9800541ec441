namespace PRIRONOR.DaVinci.BusinessLogic.Output.Common
{
	using PRIRONOR.DaVinci.Base.Progress;

	/// <summary>
	/// Provides data for the <see cref="OutputResult"/> object.
	/// </summary>
	public class OutputResultProgressEventArgs : ProgressEventArgs
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="OutputResultProgressEventArgs"/> class.
		/// </summary>
		/// <param name="totalSteps">The total number of steps.</param>
		/// <param name="currentStep">The current step.</param>
		/// <param name="result">The result.</param>
		public OutputResultProgressEventArgs(int totalSteps, int currentStep, OutputResult result)
            : base(totalSteps, currentStep)
        {
            // The result is fixed here; only Retry can change after construction.
            Result = result;
        }

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>
		/// The result.
		/// </value>
		public OutputResult Result { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether to retry the current task.
		/// </summary>
		/// <value>
		///   <c>true</c> if retry; otherwise, <c>false</c>.
		/// </value>
		public bool Retry { get; set; }
	}
}
