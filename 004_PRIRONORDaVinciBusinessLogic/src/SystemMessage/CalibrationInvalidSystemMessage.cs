using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// The system message for invalid calibrations
    /// </summary>
    public class CalibrationInvalidSystemMessage : CalibrationSystemMessage
    {
        /// <summary>
        /// Adds nothing to the base. Type checks and severity come entirely from
        /// CalibrationSystemMessage.
        /// </summary>
        public CalibrationInvalidSystemMessage(CalibrationSystemMessageType type) : base(type)
        {
        }
    }
}
