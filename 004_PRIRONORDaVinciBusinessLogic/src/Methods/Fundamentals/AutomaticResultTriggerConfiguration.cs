/*
 * Holds an automatic result trigger and its weight threshold as an immutable pair: both properties
 * are set only in the constructor. Each Change method returns either this same instance or a new
 * one carrying the one changed value. Callers therefore replace their reference with the returned
 * object, and getting back the same reference means nothing changed.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.BusinessLogic.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class AutomaticResultTriggerConfiguration
    {
        /// <summary>
        /// Constructs an AutomaticResultTriggerConfiguration.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        public AutomaticResultTriggerConfiguration(AutomaticResultTrigger automaticResultTrigger,
                                              Weight automaticResultThreshold)
        {
            this.AutomaticResultTrigger = automaticResultTrigger;
            this.AutomaticResultThreshold = automaticResultThreshold;
        }

        public AutomaticResultTrigger AutomaticResultTrigger
        {
            get;
            private set;
        }

        public Weight AutomaticResultThreshold
        {
            get;
            private set;
        }

        public AutomaticResultTriggerConfiguration ChangeAutomaticResultTrigger(AutomaticResultTrigger newAutomaticResultTrigger)
        {
            // When the trigger equals the current one, the same instance comes back instead of a
            // copy, so comparing references tells a caller whether anything changed.
            if (this.AutomaticResultTrigger != newAutomaticResultTrigger)
            {
                return new AutomaticResultTriggerConfiguration(newAutomaticResultTrigger, AutomaticResultThreshold);
            }
            else
            {
                return this;
            }
        }

        public AutomaticResultTriggerConfiguration ChangeAutomaticResultThreshold(Weight newAutomaticResultThreshold)
        {
            // A new object is made only when != reports the weights as different; the current
            // trigger is carried over unchanged.
            if (AutomaticResultThreshold != newAutomaticResultThreshold)
            {
                return new AutomaticResultTriggerConfiguration(this.AutomaticResultTrigger, newAutomaticResultThreshold);
            }
            else
            {
                return this;
            }
        }
    }
}
