/*
 * Describes one failure of a dosing job. It holds an error state plus either a text description or
 * a copied list of workflow validation errors. Optional abort reasons from the dosing process, the
 * go-to-home process and dosing head reading can be set after construction. Three query methods
 * read those reasons to decide whether the current job can go on, whether the next job can start,
 * and whether the lift failed.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;

    using DosingAbortReason = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.DosingProcessAbortReason;
    using GoToHomeAbortReason = PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess.GoToHomeProcessAbortReason;

    public class DosingJobError
    {
        /// <summary>
        /// This constructor leaves DosingWorkflowValidationError null, and the other constructor
        /// leaves ErrorDescription null, so readers must expect one of them to be missing.
        /// </summary>
        public DosingJobError(DosingJobErrorState dosingJobErrorState, string errorDescription)
        {
            DosingJobErrorState = dosingJobErrorState;
            ErrorDescription = errorDescription;
        }

        public DosingJobError(DosingJobErrorState dosingJobErrorState, IEnumerable<DosingWorkflowValidationError> validationErrors)
        {
            DosingJobErrorState = dosingJobErrorState;
            // Copies the sequence into a new list, so later changes to the caller's collection do
            // not show here. A null sequence makes the List constructor throw
            // ArgumentNullException.
            DosingWorkflowValidationError = new List<DosingWorkflowValidationError>(validationErrors);
        }
        
        // properties
        #region properties
        public DosingJobErrorState DosingJobErrorState { get; private set; }
        public string ErrorDescription { get; private set; }
        /// <summary>
        /// The three abort reason properties can be set publicly after construction, so the query
        /// methods reflect whatever has been set when they are called.
        /// </summary>
        public ReadDosingHeadErrorState? ReadDosingHeadErrorState { get; set; }
        public DosingProcessAbortReason? DosingProcessAbortReason { get; set; }
        public GoToHomeProcessAbortReason? GoToHomeProcessAbortReason { get; set; }
        public IList<DosingWorkflowValidationError> DosingWorkflowValidationError { get; private set; }
        #endregion
        
        // methods
        #region methods
        public bool CanContinueWithCurrentJob()
        {
            // Only the dosing abort reason is checked. With no dosing reason set, the result is
            // true even when a go-to-home or head reading reason is set. Of the dosing reasons,
            // only NoVialDetected allows the current job to go on.
            if (DosingProcessAbortReason.HasValue)
            {
                switch (DosingProcessAbortReason.Value)
                { 
                    case DosingAbortReason.NoVialDetected:
                        return true; 
                }

                return false;
            }

            return true;
        }
        
        public bool CanContinueWithNextJob()
        {
            // Only the powder and flow reasons let the next job start. A NoVialDetected abort
            // therefore allows the current job to continue but not the next one.
            if (DosingProcessAbortReason.HasValue)
            {
                switch (DosingProcessAbortReason.Value)
                {
                    case DosingAbortReason.PowderTooHard:
                    case DosingAbortReason.PowderFlowTooLow:
                    case DosingAbortReason.LiquidFlowTooLow:
                        return true;
                }

                return false;
            }

            return true;
        }
        
        public bool HasLiftOrDoorError()
        {
            // Either a blocked lift during dosing or a lift movement error while going home
            // counts. Each reason is checked only when it has a value.
            if (DosingProcessAbortReason.HasValue)
            {
                switch (DosingProcessAbortReason.Value)
                {
                    case DosingAbortReason.DosingLiftBlocked:
                        return true;
                }
            }

            if (GoToHomeProcessAbortReason.HasValue)
            {
                switch (GoToHomeProcessAbortReason.Value)
                {
                    case GoToHomeAbortReason.LiftMovementError:
                        return true;
                }
            }
            
            // Reached when neither abort reason matches, including when both are unset.
            return false;
        }
        #endregion
    }
}
