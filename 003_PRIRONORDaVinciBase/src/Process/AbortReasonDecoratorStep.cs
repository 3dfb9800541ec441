/*
 * Adapts a step that reports one abort reason type so it can be used where steps reporting another
 * type are expected. Execute, Cancel and Exception pass straight to the wrapped step. Only the
 * abort reason is translated, through the supplied mapper, each time it is read.
 */
using System;

using PRIRONOR.Spectra.BaseFramework;

using PRIRONOR.DaVinci.Base.Progress;


namespace PRIRONOR.DaVinci.Base.Process
{
    public class AbortReasonDecoratorStep<TStepAbortReason, TProcessAbortReason> : IStep<TProcessAbortReason>
        where TStepAbortReason : struct
        where TProcessAbortReason : struct
    {
        private readonly IStep<TStepAbortReason> _step;
        private readonly AbortReasonMapper<TStepAbortReason, TProcessAbortReason> _abortReasonMapper;


        public AbortReasonDecoratorStep(IStep<TStepAbortReason> step, AbortReasonMapper<TStepAbortReason, TProcessAbortReason> abortReasonMapper)
        {
            _step = ParameterHelper.ThrowIfNull(step, "step");
            _abortReasonMapper = ParameterHelper.ThrowIfNull(abortReasonMapper, "abortReasonMapper");
        }


        public TProcessAbortReason? AbortReason
        {
            get
            {
                TStepAbortReason? stepAbortReason = _step.AbortReason;
                // An absent reason from the inner step stays absent, so the mapper only ever
                // receives a present value.
                if (stepAbortReason == null)
                    return null;

                TProcessAbortReason processAbortReason = _abortReasonMapper(stepAbortReason.Value);
                return processAbortReason;
            }
        }


        public Exception Exception
        {
            get { return _step.Exception; }
        }

        public void Execute(Action<ProcessOutcome> onExecutionFinished)
        {
            // The callback goes to the inner step unchanged, so the outcome reported is the inner
            // step's own.
            _step.Execute(onExecutionFinished);
        }

        public void Cancel()
        {
            _step.Cancel();
        }
    }
}
