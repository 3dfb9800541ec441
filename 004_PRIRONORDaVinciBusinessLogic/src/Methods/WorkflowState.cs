using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Immutable combination of the task process state and the "Add result" running flag.
    /// </summary>
    public class WorkflowState : IEquatable<WorkflowState>
    {
        #region public properties

        /// <summary>
        /// Gets the process state.
        /// </summary>
        public TaskProcessState ProcessState { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the "Add result" is in the running.
        /// </summary>
        public bool AddResultRunning { get; private set; }

        #endregion public properties

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowState"/> class.
        /// </summary>
        /// <param name="processState">State of the process.</param>
        /// <param name="addResultRunning">if set to <c>true</c> [add result running].</param>
        public WorkflowState(TaskProcessState processState, bool addResultRunning)
        {
            ProcessState = processState;
            AddResultRunning = addResultRunning;
        }

        /// <summary>
        /// Changes the state of the process.
        /// </summary>
        /// <param name="processState">State of the process.</param>
        /// <returns></returns>
        public WorkflowState ChangeProcessState(TaskProcessState processState)
        {
            // Returns a new instance with the flag carried over and leaves this one unchanged,
            // keeping the type immutable; callers must use the returned value.
            var ret = new WorkflowState(processState, this.AddResultRunning);
            return ret;
        }

        /// <summary>
        /// Changes the state of the add result.
        /// </summary>
        /// <param name="addResultRunning">if set to <c>true</c> [add result running].</param>
        /// <returns></returns>
        public WorkflowState ChangeAddResultRunning(bool addResultRunning)
        {
            // Likewise keeps the current process state and returns a copy, never mutating this
            // instance.
            var ret = new WorkflowState(this.ProcessState, addResultRunning);
            return ret;
        }

        #region Ueberschreibungen
        /// <summary>
        /// Vergleicht die Werte jeder Eigenschaft
        /// </summary>
        public bool Equals(WorkflowState other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Equality depends on exactly these two values; any field added later must join here
            // and in GetHashCode.
            return ProcessState == other.ProcessState && AddResultRunning == other.AddResultRunning;
        }

        /// <summary>
        /// Vergleicht die Werte jeder Eigenschaft
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type match, not "is": a subclass instance never equals a base instance, which
            // keeps Equals symmetric in both directions.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((WorkflowState)obj);
        }

        /// <summary>
        /// Gibt einen möglichst eindeutigen Hashwert zurück
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // The enum value is scaled by 397 before the bool hash is mixed in, so states
                // differing only in the flag still hash apart. Example: state 2 with flag true
                // gives 794 ^ 1 = 795. unchecked lets a large enum value wrap instead of throwing.
                return ((int)ProcessState * 397) ^ AddResultRunning.GetHashCode();
            }
        }

        /// <summary>
        /// Überprüft 2 Objekte auf Gleichheit
        /// </summary>
        public static bool operator ==(WorkflowState left, WorkflowState right)
        {
            // Calls the static object.Equals, which handles null on either side before reaching
            // the override, so two null operands compare equal and one null compares unequal.
            return Equals(left, right);
        }

        /// <summary>
        /// Überprüft 2 Objekte auf Ungleichheit
        /// </summary>
        public static bool operator !=(WorkflowState left, WorkflowState right)
        {
            return !Equals(left, right);
        }
        #endregion

    }
}
