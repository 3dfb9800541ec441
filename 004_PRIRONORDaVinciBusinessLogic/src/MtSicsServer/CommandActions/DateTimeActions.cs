/*
 * Answers the MT-SICS clock commands TIM, DAT and DATI. Each is a DateTimeActionBase subclass that
 * supplies its own descriptor and logger, then routes its parsed arguments by how many there are.
 * With no arguments a command reads DateTimeAccess.Now and replies with its fields. With the
 * expected count it passes the raw strings to the shared SetDateTimeAndRespond, using the slot
 * order that DATI uses and that its reply prints: year, month, day, hour, minute, second. Any
 * other count is rejected.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;

    /// <summary>
    /// Handles TIM: a query returns hours, minutes and seconds, and a set takes exactly three
    /// values.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tim")]
    public class TimAction : DateTimeActionBase
    {
        /// <summary>
        /// Per-class logger, exposed to the base class through the Logger override so its messages
        /// carry this type's name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(TimAction));

        /// <summary>
        /// Shared by every instance; Descriptor returns this same object.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("TIM", 2);

        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        protected override ILog Logger
        {
            get { return Log; }
        }

        public TimAction(IDateTimeService dateTimeService, IDateTimeMonitor dateTimeMonitor, IDateTimeAccess dateTimeAccess, IAuditTrailService auditTrailService, IPermissionService permissionService)
            : base(dateTimeService, dateTimeMonitor, dateTimeAccess, auditTrailService, permissionService)
        {
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> arguments = command.ParseArgumentList();
            // The argument count selects the mode. Zero queries and three sets the time. One, two,
            // or four or more values get the parameter-not-accepted reply without touching the
            // clock.
            switch (arguments.Count)
            {
                case 0:
                    RespondCurrentTime(responseSender);
                    break;
                case 3:
                    // The date slots are null because TIM carries only the time. The three strings
                    // are passed as received, so parsing and range checks happen in
                    // SetDateTimeAndRespond.
                    SetDateTimeAndRespond(null, null, null, arguments[0], arguments[1], arguments[2], responseSender);
                    break;
                default:
                    RespondParameterNotAccepted(responseSender);
                    break;
            }
        }

        private void RespondCurrentTime(CommandSender responseSender)
        {
            DateTime now = DateTimeAccess.Now;
            // Each field is zero-padded to two digits, so 9:05:07 is sent as "09 05 07".
            string timeString = StringHelper.Format("{0:00} {1:00} {2:00}", now.Hour, now.Minute, now.Second);
            RespondAccepted(timeString, responseSender);
        }
    }

    /// <summary>
    /// Handles DAT: a query returns day, month and year, and a set takes exactly three values.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dat")]
    public class DatAction : DateTimeActionBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatAction));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("DAT", 2);

        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        protected override ILog Logger
        {
            get { return Log; }
        }

        public DatAction(IDateTimeService dateTimeService, IDateTimeMonitor dateTimeMonitor, IDateTimeAccess dateTimeAccess, IAuditTrailService auditTrailService, IPermissionService permissionService)
            : base(dateTimeService, dateTimeMonitor, dateTimeAccess, auditTrailService, permissionService)
        {
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> arguments = command.ParseArgumentList();
            // As in TIM, only zero or three arguments are accepted; every other count is answered
            // with parameter-not-accepted.
            switch (arguments.Count)
            {
                case 0:
                    RespondCurrentDate(responseSender);
                    break;
                case 3:
                    // DAT arguments arrive as day, month, year, the same order as its reply. They
                    // are reversed into the year, month and day slots, so "a b c" becomes (c, b,
                    // a), and the time slots stay null.
                    SetDateTimeAndRespond(arguments[2], arguments[1], arguments[0], null, null, null, responseSender);
                    break;
                default:
                    RespondParameterNotAccepted(responseSender);
                    break;
            }
        }

        private void RespondCurrentDate(CommandSender responseSender)
        {
            DateTime now = DateTimeAccess.Now;
            // Day and month are padded to two digits but the year is printed as is. Day 3 of month
            // 7 therefore begins "03 07" and is followed by the full year.
            string dateString = StringHelper.Format("{0:00} {1:00} {2}", now.Day, now.Month, now.Year);
            RespondAccepted(dateString, responseSender);
        }
    }

    /// <summary>
    /// Handles DATI: a query returns date and time together, and a set needs all six values.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dati")]
    public class DatiAction : DateTimeActionBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatiAction));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("DATI", 2);

        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        protected override ILog Logger
        {
            get { return Log; }
        }

        public DatiAction(IDateTimeService dateTimeService, IDateTimeMonitor dateTimeMonitor, IDateTimeAccess dateTimeAccess, IAuditTrailService auditTrailService, IPermissionService permissionService)
            : base(dateTimeService, dateTimeMonitor, dateTimeAccess, auditTrailService, permissionService)
        {
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> arguments = command.ParseArgumentList();
            switch (arguments.Count)
            {
                case 0:
                    RespondCurrentDateTime(responseSender);
                    break;
                // The six values fill every slot in the order the query reply prints them, so
                // nothing is reordered here, unlike DAT.
                case 6:
                    SetDateTimeAndRespond(arguments[0], arguments[1], arguments[2], arguments[3], arguments[4], arguments[5], responseSender);
                    break;
                default:
                    RespondParameterNotAccepted(responseSender);
                    break;
            }
        }

        private void RespondCurrentDateTime(CommandSender responseSender)
        {
            DateTime now = DateTimeAccess.Now;
            // The year leads unpadded. Month, day, hour, minute and second follow, each padded to
            // two digits.
            string dateString = StringHelper.Format("{0} {1:00} {2:00} {3:00} {4:00} {5:00}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            RespondAccepted(dateString, responseSender);
        }
    }
}
