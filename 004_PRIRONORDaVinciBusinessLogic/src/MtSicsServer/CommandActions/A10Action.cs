/*
 * Handles the A10 SICS command, which queries, sets or resets the target weight and the upper and
 * lower tolerances of the current weighing result item. Execute first checks the argument shape
 * with ValidateArguments. It then fetches the current task's item through the service locator and
 * picks a branch by argument count: none lists all three parts, one lists a single part, and two
 * or three reset or set values. The Get helpers read arguments without checking whether the parse
 * succeeded, so they rely on that validation having run first. Setting and resetting run under the
 * shared service lock, and an InvalidOperationException thrown by the setters becomes an "I"
 * reply.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// This is an implementation of the ISicsCommandAction for the A10 command.
    /// <para>
    /// A10 Specification: SmartTrac setting/checking of weighing range.
    /// </para>
    /// <para>
    /// Sets up the target weight and the upper and lower tolerances of the current weighing.
    /// The A10 command can also be used for the query of the set values.
    /// </para>
    /// Syntax Table
    /// <list type="bullet">
    ///     <item>
    ///         <description>A10</description>
    ///     </item>
    ///     <item>
    ///         <description>A10 [SmartTracPart]</description>
    ///     </item>
    ///     <item>
    ///         <description>A10 [SmartTracPart] [Value] [Unit]</description>
    ///     </item>
    /// </list>
    /// Usage
    /// <list type="table">
    ///     <listheader>
    ///         <term>Syntax</term>
    ///         <description>Description</description>
    ///     </listheader>
    ///     <item>
    ///         <term>Sets the SmartTrac weighing parameters.</term>
    ///         <description>
    ///         A10 sets the specified value (target weight, upper tolerance or lower tolerance).
    ///         Tolerances can only be set when a target weight is set.
    ///         </description>
    ///     </item>
    ///     <item>
    ///         <term>Queries the SmartTrac weighing parameters.</term>
    ///         <description>Queries the current settings and transmits three SICS messages:
    ///         0: TargetWeight
    ///         1: Upper Tolerance
    ///         2: Lower Tolerance</description>
    ///     </item>
    ///     <item>
    ///         <term>Resets all weighing parameters.</term>
    ///         <description>Resets all SmartTrac weighing parameters.</description>
    ///     </item>
    ///     <item>
    ///         <term>Resets the specified parameters.</term>
    ///         <description>Resets the specified SmartTrac weighing parameter.</description>
    ///     </item>
    /// </list>
    /// </summary>
    public class A10Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(A10Action));

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("A10", 3);

        public SicsCommandDescriptor Descriptor => CommandDescriptor;

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Validation runs before the current item is looked up, so a malformed command gets
            // "L" even when no weighing is active.
            if (!ValidateArguments(command))
            {
                responseSender(Descriptor.CommandName, "L"); // Parameter outside limit
                return;
            }

            var weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            var currentTask = weighingTaskApplicationFacade.CurrentTask;
            var currentItem = currentTask.CurrentItem as IWeighingResultItem;
            // Both flags must be true for every branch, including plain queries. A current item
            // that is not an IWeighingResultItem also ends here with "I".
            if (currentItem == null || !currentItem.CanTargetWeightBeSet || !currentItem.CanTargetTolerancesBeSet)
            {
                Logger.Error("Target weight and tolerances not available on current method.");
                responseSender(Descriptor.CommandName, "I"); // Command not possible
                return;
            }
            var parsedCommandArguments = command.ParseArgumentList();
            // With no arguments the three parts go out as separate replies, and only the last is
            // flagged as final, so the client sees two "B" lines followed by one "A" line.
            if (!parsedCommandArguments.Any())
            {
                responseSender(Descriptor.CommandName, CreateSmartTracConfigurationResponse(currentItem, SmartTracPart.TargetWeight, false));
                responseSender(Descriptor.CommandName, CreateSmartTracConfigurationResponse(currentItem, SmartTracPart.UpperTargetTolerance, false));
                responseSender(Descriptor.CommandName, CreateSmartTracConfigurationResponse(currentItem, SmartTracPart.LowerTargetTolerance, true));
                return;
            }
            // A single argument has already been checked to be one of the three known parts, and
            // its one reply is flagged as final.
            if (parsedCommandArguments.Count == 1)
            {
                responseSender(Descriptor.CommandName, CreateSmartTracConfigurationResponse(currentItem, GetPart(command), true));
                return;
            }

            // Only the writing branches hold the service lock; the query branches above read the
            // item without it.
            using (new LockScope(ServiceLock.Instance))
            {
                try
                {
                    // Two arguments reach this point only when both were empty, because
                    // ValidateArguments accepts no other two-argument form, and this clears all
                    // three values.
                    if (parsedCommandArguments.Count == 2)
                    {
                        ResetSmartTrac(currentItem);
                    }
                    else if (string.IsNullOrEmpty(parsedCommandArguments[1]) && string.IsNullOrEmpty(parsedCommandArguments[2]))
                    {
                        // Three arguments with an empty value and unit reset one part. Validation
                        // on this path only checked that the part parses, not its range, so a part
                        // outside the three handled ones reaches the default case of
                        // ResetSmartTracPart, throws, and is answered with "I".
                        ResetSmartTracPart(currentItem, GetPart(command));
                    }
                    else
                    {
                        // Every other three-argument form has passed the part, decimal, unit and
                        // tolerance checks, so the fallback values of the Get helpers are not
                        // expected here.
                        SetSmartTrac(currentItem, GetPart(command), GetWeight(command), GetUnit(command));
                    }
                    responseSender(Descriptor.CommandName, "A");
                }
                catch (InvalidOperationException ex)
                {
                    Logger.Error(ex);
                    responseSender(Descriptor.CommandName, "I");
                }
            }
        }

        /// <summary>
        /// Returns the first argument as a SmartTracPart. The parse result is ignored, so on
        /// failure this yields the enum's default value, and callers depend on ValidateArguments
        /// having accepted the argument.
        /// </summary>
        private static SmartTracPart GetPart(SicsCommand command)
        {
            command.TryGetEnumArgument(0, out SmartTracPart part);
            return part;
        }

        /// <summary>
        /// Reads the second argument as a decimal. An unparsable value would come back as 0, which
        /// is why this is only called after validation.
        /// </summary>
        private static decimal GetWeight(SicsCommand command)
        {
            command.TryGetDecimalArgument(1, out decimal value);
            return value;
        }

        /// <summary>
        /// Maps the third argument's text to a WeightUnit by index, so it needs at least three
        /// parsed arguments. ValidateArguments treats WeightUnit.Undefined as a rejected unit.
        /// </summary>
        private static WeightUnit GetUnit(SicsCommand command)
        {
            var parsedCommandArguments = command.ParseArgumentList();
            return WeightUnitStringMapper.GetWeightUnit(parsedCommandArguments[2]);
        }

        /// <summary>
        /// Accepts only these shapes: no arguments; one valid part; two empty arguments; a parsable
        /// part with an empty value and unit; or a valid part, a decimal, a defined unit and a
        /// value that passes the tolerance check. Anything else, including four or more arguments,
        /// returns false, and Execute answers "L".
        /// </summary>
        private static bool ValidateArguments(SicsCommand command)
        {
            var parsedCommandArguments = command.ParseArgumentList();
            // < no arguments
            if (!parsedCommandArguments.Any())
            {
                return true;
            }
            // < TP
            if (parsedCommandArguments.Count == 1)
            {
                return command.TryGetEnumArgument(0, out SmartTracPart part) && ValidatePartArgument(part);
            }

            if (parsedCommandArguments.Count == 2 &&
                string.IsNullOrEmpty(parsedCommandArguments[0]) && string.IsNullOrEmpty(parsedCommandArguments[1]))
            {
                return true;
            }

            // < TP V U
            if (parsedCommandArguments.Count == 3)
            {
                if (!command.TryGetEnumArgument(0, out SmartTracPart part))
                {
                    return false;
                }
                // Reset form: the part only needs to parse, and its range is not checked on this
                // path.
                if (string.IsNullOrEmpty(parsedCommandArguments[1]) && string.IsNullOrEmpty(parsedCommandArguments[2]))
                {
                    return true;
                }

                // Set form: the part's range is checked as well. The same tolerance check then
                // applies whether the part is the target weight or either tolerance.
                if (command.TryGetEnumArgument(0, out part) &&
                    ValidatePartArgument(part) &&
                    command.TryGetDecimalArgument(1, out decimal value))
                {
                    var unit = GetUnit(command);
                    if (unit != WeightUnit.Undefined)
                    {
                        return ValidateToleranceArguments(value, unit);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Limits the part to the three members that the switch statements below handle, so any
        /// other parsed enum value is rejected.
        /// </summary>
        private static bool ValidatePartArgument(SmartTracPart part)
        {
            return part == SmartTracPart.TargetWeight ||
                   part == SmartTracPart.UpperTargetTolerance ||
                   part == SmartTracPart.LowerTargetTolerance;
        }

        /// <summary>
        /// True when the helper reports no message, meaning a null or empty string marks the weight
        /// in that unit as acceptable. The third argument is passed as null.
        /// </summary>
        private static bool ValidateToleranceArguments(decimal weight, WeightUnit unit)
        {
            return string.IsNullOrEmpty(ValidationHelper.ValidateTolerance(weight, unit, null));
        }

        /// <summary>
        /// Clears all three values at once. It is also used when the target weight is reset,
        /// because tolerances can only be set while a target weight exists.
        /// </summary>
        private static void ResetSmartTrac(IWeighingResultItem currentItem)
        {
            currentItem.TargetWeight = null;
            currentItem.UpperTolerance = null;
            currentItem.LowerTolerance = null;
        }

        private static void ResetSmartTracPart(IWeighingResultItem currentItem, SmartTracPart part)
        {
            switch (part)
            {
                case SmartTracPart.TargetWeight:
                    ResetSmartTrac(currentItem);
                    break;
                case SmartTracPart.UpperTargetTolerance:
                    currentItem.UpperTolerance = null;
                    break;
                case SmartTracPart.LowerTargetTolerance:
                    currentItem.LowerTolerance = null;
                    break;
                default:
                    throw new InvalidOperationException("PRIRONOR-SICS A10: Invalid No. Check parameter validation of A10 Command.");
            }
        }

        /// <summary>
        /// Creates a Weight from the value and unit and stores it in the chosen part. Tolerances
        /// need an existing target weight, so a client must set the target before either tolerance;
        /// otherwise the thrown InvalidOperationException is turned into "I" by Execute.
        /// </summary>
        private static void SetSmartTrac(IWeighingResultItem currentItem, SmartTracPart part, decimal value, WeightUnit unit)
        {
            switch (part)
            {
                case SmartTracPart.TargetWeight:
                    var targetWeight = Weight.Create(value, unit);
                    currentItem.TargetWeight = targetWeight;
                    break;
                case SmartTracPart.UpperTargetTolerance:
                    if (currentItem.TargetWeight == null)
                    {
                        throw new InvalidOperationException("PRIRONOR-SICS A10: Setting tolerance without target weight is not allowed.");
                    }
                    var upperTolerance = Weight.Create(value, unit);
                    currentItem.UpperTolerance = upperTolerance;
                    break;
                case SmartTracPart.LowerTargetTolerance:
                    if (currentItem.TargetWeight == null)
                    {
                        throw new InvalidOperationException("PRIRONOR-SICS A10: Setting tolerance without target weight is not allowed.");
                    }
                    var lowerTolerance = Weight.Create(value, unit);
                    currentItem.LowerTolerance = lowerTolerance;
                    break;
                default:
                    throw new InvalidOperationException("PRIRONOR-SICS A10: Invalid No. Check parameter validation of A10 Command.");
            }
        }

        /// <summary>
        /// Picks the unit and value of the requested part, leaving both null when that part is
        /// unset, and hands them to the formatting overload. The tolerances are read from the
        /// UpperTargetTolerance and LowerTargetTolerance properties.
        /// </summary>
        private static string CreateSmartTracConfigurationResponse(IWeighingResultItem currentItem, SmartTracPart part, bool isLastItem)
        {
            decimal? value;
            WeightUnit? unit;
            switch (part)
            {
                case SmartTracPart.TargetWeight:
                    unit = currentItem.TargetWeight == null ? (WeightUnit?) null : currentItem.TargetWeight.Unit;
                    value = currentItem.TargetWeight == null ? (decimal?) null : currentItem.TargetWeight.Value;
                    break;
                case SmartTracPart.UpperTargetTolerance:
                    unit = currentItem.UpperTargetTolerance == null ? (WeightUnit?) null : currentItem.UpperTargetTolerance.Unit;
                    value = currentItem.UpperTargetTolerance == null ? (decimal?) null : currentItem.UpperTargetTolerance.Value;
                    break;
                case SmartTracPart.LowerTargetTolerance:
                    unit = currentItem.LowerTargetTolerance == null ? (WeightUnit?) null : currentItem.LowerTargetTolerance.Unit;
                    value = currentItem.LowerTargetTolerance == null ? (decimal?) null : currentItem.LowerTargetTolerance.Value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("part");
            }
            return CreateSmartTracConfigurationResponse(part, value, unit, isLastItem);
        }

        /// <summary>
        /// Builds one reply line as status, part, value and unit, with the part written as its
        /// integer enum value. The status is "B" when more lines follow and "A" on the final one. A
        /// null formatted value or unit is written as two double quotes, so an unset part still
        /// yields four fields.
        /// </summary>
        private static string CreateSmartTracConfigurationResponse(SmartTracPart part, decimal? weight, WeightUnit? unit, bool isLastItem)
        {
            var formattedValue = Weighing.WeightHelper.GetFormattedWeight(weight);
            var asciiUnit = WeightUnitStringMapper.GetAsciiStringValue(unit);
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3}", isLastItem ? "A" : "B", (int)part, formattedValue ?? "\"\"", asciiUnit ?? "\"\"");
        }
    }
}
