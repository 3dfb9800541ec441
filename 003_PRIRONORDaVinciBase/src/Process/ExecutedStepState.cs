/*
 * Records a step after it has run. The identifier and outcome are captured at construction, while
 * the exception and abort reason are read live from the step on each access. GetResult and
 * GetState forward to the step only when it implements IStepResult or IStepState.
 */
using System;

using PRIRONOR.Spectra.BaseFramework;

using PRIRONOR.DaVinci.Base.Progress;


namespace PRIRONOR.DaVinci.Base.Process
{
    public class ExecutedStepState<TStepIdentifier, TAbortReason>
        where TStepIdentifier : struct
        where TAbortReason : struct
    {
        private readonly IStep<TAbortReason> _step;


        public ExecutedStepState(TStepIdentifier stepIdentifier, IStep<TAbortReason> step, ProcessOutcome processOutcome)
        {
            _step = ParameterHelper.ThrowIfNull(step, "step");

            StepIdentifier = stepIdentifier;
            StepOutcome = processOutcome;
        }


        public TStepIdentifier StepIdentifier { get; private set; }

        public ProcessOutcome StepOutcome { get; private set; }

        public Exception Exception
        {
            get { return _step.Exception; }
        }

        public TAbortReason? AbortReason
        {
            get { return _step.AbortReason; }
        }


        /// <summary>
        /// Gives null when the step does not implement IStepResult. Otherwise it gives whatever the
        /// step returns for the requested type.
        /// </summary>
        public object GetResult(Type resultType)
        {
            var stepResult = _step as IStepResult;
            if (stepResult != null)
                return stepResult.GetResult(resultType);

            return null;
        }

        /// <summary>
        /// Gives null when the step does not implement IStepState. Otherwise it gives whatever the
        /// step returns for the requested type.
        /// </summary>
        public object GetState(Type stateType)
        {
            var stepState = _step as IStepState;
            if (stepState != null)
                return stepState.GetState(stateType);

            return null;
        }
    }
}
