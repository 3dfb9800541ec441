namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    using System;
    using Base.Progress;

    /// <summary>
    /// Process progress reporting for environment awareness.
    /// </summary>
    public class WeighingProcessProgress<TWeighingResult> :
        ProcessProgress<EnvironmentAwareWeighingState, TWeighingResult, WeighingProcessAbortReason>,
        IWeighingProcessProgress<TWeighingResult>  
        where TWeighingResult : class 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingProcessProgress{TWeighingResult}"/> class.
        /// </summary>
        /// <param name="notifyProcessFinished">The notify process finished receiver.</param>
        public WeighingProcessProgress(ProcessFinishedNotifier notifyProcessFinished)
            : this(notifyProcessFinished, default(bool?), default(bool?))
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingProcessProgress{TWeighingResult}"/> class.
        /// </summary>
        /// <param name="notifyProcessFinished">The notify process finished receiver.</param>
        /// <param name="notifyProgress">The notify progress receiver. (optional)</param>
        public WeighingProcessProgress(ProcessFinishedNotifier notifyProcessFinished, Action<EnvironmentAwareWeighingState> notifyProgress)
            : this(notifyProcessFinished, notifyProgress, default(bool?), default(bool?))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingProcessProgress{TWeighingResult}" /> class.
        /// </summary>
        /// <param name="notifyProcessFinished">The notify process finished receiver.</param>
        /// <param name="ignoreBadEnvironment"> The ignore bad environment indication.</param>
        /// <param name="ignoreUnknownEnvironment"> The ignore unknown environment indication.</param>
        public WeighingProcessProgress(ProcessFinishedNotifier notifyProcessFinished, bool? ignoreBadEnvironment, bool? ignoreUnknownEnvironment)
            : this(notifyProcessFinished, null, ignoreBadEnvironment, ignoreUnknownEnvironment)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingProcessProgress{TWeighingResult}" /> class.
        /// </summary>
        /// <param name="notifyProcessFinished">The notify process finished receiver.</param>
        /// <param name="notifyProgress">The notify progress receiver. (optional)</param>
        /// <param name="ignoreBadEnvironment"> The ignore bad environment indication.</param>
        /// <param name="ignoreUnknownEnvironment"> The ignore unknown environment indication.</param>
        public WeighingProcessProgress(ProcessFinishedNotifier notifyProcessFinished, Action<EnvironmentAwareWeighingState> notifyProgress, bool? ignoreBadEnvironment, bool? ignoreUnknownEnvironment)
            : base(notifyProcessFinished, notifyProgress)
        {
            this.IgnoreBadEnvironment = ignoreBadEnvironment;
            this.IgnoreUnknownEnvironment = ignoreUnknownEnvironment;
        }

        /// <summary>
        /// Gets a value indicating whether ignoring a bad environment.
        /// </summary>
        /// <value><c>true</c> if ignoring a bad environment; otherwise, <c>false</c>.</value>
        public bool? IgnoreBadEnvironment { get; private set; }

        /// <summary>
        /// Gets a value indicating whether ignoring an unknown environment.
        /// </summary>
        /// <value><c>true</c> if ignoring an unknown environment; otherwise, <c>false</c>.</value>
        public bool? IgnoreUnknownEnvironment { get; private set; }
    }
}
