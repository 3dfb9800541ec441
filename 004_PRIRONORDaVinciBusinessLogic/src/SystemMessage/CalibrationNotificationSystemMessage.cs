using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// The system message for calibration notifications
    /// </summary>
    public class CalibrationNotificationSystemMessage : CalibrationSystemMessage
    {
        /// <summary>
        /// The type decides the severity through the base constructor. The date is only stored
        /// here.
        /// </summary>
        public CalibrationNotificationSystemMessage(CalibrationSystemMessageType type, DateTime nextCalibrationDate) : base(type)
        {
            NextCalibrationDate = nextCalibrationDate;
        }

        /// <summary>
        /// Gets the date when the calibration expires.
        /// </summary>
        public DateTime NextCalibrationDate { get; private set; }
    }
}
