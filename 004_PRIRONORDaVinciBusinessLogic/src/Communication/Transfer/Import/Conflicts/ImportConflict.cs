/*
 * Holds one import conflict: its cause, a description, a resolution answer that callers can set,
 * and an Id used to match conflicts found by separate checks.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts
{
    public class ImportConflict
    {
        public ImportConflict(ConflictCause cause, string description)
        {
            Id = cause.ToString();

            // Only ReplaceExistingMethod appends the description. For example, method name Mix
            // gives ReplaceExistingMethodMix, so such conflicts differ per method, while other
            // causes share one Id.
            if(cause == ConflictCause.ReplaceExistingMethod)
            {
                Id += description;
            }

            Cause = cause;
            Description = description;
            ResolutionAnswer = ConflictResolutionAnswer.Undefined;
        }

        public string Id { get; private set; }
        public ConflictCause Cause { get; private set; }
        public string Description { get; private set; }
        public ConflictResolutionAnswer ResolutionAnswer { get; set; }
        
        public bool IsResolved
        {
            get
            {
                // Any answer other than Undefined counts as resolved, and every conflict starts at
                // Undefined.
                return ResolutionAnswer != ConflictResolutionAnswer.Undefined;
            }
        }
    }
}
