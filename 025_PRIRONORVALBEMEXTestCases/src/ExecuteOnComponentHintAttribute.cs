using System;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This abstract class is identifiers the testclass to be marked with an execution with hint
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public abstract class ExecuteOnComponentHintAttribute : Attribute
    {
        /// <summary>
        /// Constructs a new instance of <see cref="ExecuteOnComponentHintAttribute"/>
        /// </summary>
        protected ExecuteOnComponentHintAttribute()
        {
        }
    }
}
