/*
 * Exposes one weighing result item to the report engine as printable strings and flags, each
 * computed on demand from the wrapped item and from the weighing method of the item's task. The
 * method's result ID count gates the identifier fields, and the presence of a target weight gates
 * the tolerance fields, so a template can test the Is...Set/Available flags before printing
 * values. Missing text falls back to ValueNotDefined or the translated not-available string.
 * Subclasses can add item-specific quick-state text and a report body, and can use
 * GetConfiguration to find their section settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
    public abstract class WeighingResultItemReportDataAdapter : ReportDataAdapter
    {
        protected WeighingResultItemReportDataAdapter(IWeighingResultItem item)
        {
            // Item is validated before Method is read through Item.Task, so the method is taken
            // once, at construction, from the item's task.
            Item = ParameterHelper.ThrowIfNull(item, "item");
            Method = Item.Task.Method;
        }

        protected IWeighingResultItem Item { get; private set; }
        protected IWeighingMethod Method { get; private set; }

        public virtual WeighingResultReportDataAdapter FirstResult
        {
            // A new result adapter is built on every read, pairing the item's result with the same
            // method.
            get { return new WeighingResultReportDataAdapter(Item.Result, Method); }
        }

        public bool IsIdentifier1Available
        {
            // The three flags compare ResultIdCount to 0, 1 and 2; for example, a count of 2 makes
            // identifiers 1 and 2 available and identifier 3 not.
            get { return Method.ResultIdCount > 0; }
        }

        public bool IsIdentifier2Available
        {
            get { return Method.ResultIdCount > 1; }
        }

        public bool IsIdentifier3Available
        {
            get { return Method.ResultIdCount > 2; }
        }

        public string IdentifierName1
        {
            // Names are translated and values are not; both go through FormatString, so a null or
            // empty text prints as "---".
            get { return FormatString(LocalizationHelper.Translate(Method.ResultIdName1)); }
        }

        public string IdentifierValue1
        {
            get { return FormatString(Item.ResultIdValue1); }
        }

        public string IdentifierName2
        {
            get { return FormatString(LocalizationHelper.Translate(Method.ResultIdName2)); }
        }

        public string IdentifierValue2
        {
            get { return FormatString(Item.ResultIdValue2); }
        }

        public string IdentifierName3
        {
            get { return FormatString(LocalizationHelper.Translate(Method.ResultIdName3)); }
        }

        public string IdentifierValue3
        {
            get { return FormatString(Item.ResultIdValue3); }
        }

        public bool IsExcluded
        {
            get { return Item.Excluded; }
        }

        public string Comment
        {
            get
            {
                // A null or empty comment gives an empty string rather than ValueNotDefined; the
                // setter writes straight through to the wrapped item.
                if (string.IsNullOrEmpty(Item.Comment))
                    return string.Empty;
                else
                    return LocalizationHelper.Translate(Item.Comment); 
            }
            set { Item.Comment = value; }
        }

        public bool IsTargetWeightSet
        {
            get { return Item.TargetWeight != null; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public bool IsTared
        {
            get
            {
                // Without a result both tare flags are false; IsTared is true for any tare status
                // other than TareNo, and IsPreTared only for Pretared.
                return Item.Result != null && Item.Result.TareStatus != TareStatus.TareNo;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public bool IsPreTared
        {
            get
            {
                return Item.Result != null && Item.Result.TareStatus == TareStatus.Pretared;
            }
        }

        public string TargetWeight
        {
            get { return Item.TargetWeight.Format(ValueNotDefined); }
        }

        public bool IsUpperToleranceSet
        {
            get { return IsTargetWeightSet && Item.UpperTolerance != null; }
        }

        public string UpperTolerance
        {
            // Tolerances are only printed when a target weight exists; otherwise "---" is returned
            // even if the item stores a tolerance.
            get { return IsTargetWeightSet ? Item.UpperTolerance.Format(ValueNotDefined) : ValueNotDefined; }
        }

        public bool IsLowerToleranceSet
        {
            get { return IsTargetWeightSet && Item.LowerTolerance != null; }
        }

        public string LowerTolerance
        {
            get { return IsTargetWeightSet ? Item.LowerTolerance.Format(ValueNotDefined) : ValueNotDefined; }
        }

        public string ResultIdDefault
        {
            get { return Item.ResultIdDefault; }
        }

        public string QuickState
        {
            get
            {
                // Undefined maps to the not-available text and the three fixed states to their
                // translated strings. ItemSpecific defers to the overridable
                // ItemSpecificQuickState, and any other enum value throws.
                switch (Item.QuickState)
                {
                    case Fundamentals.QuickState.Undefined:
                        return ValueNotAvailable;
                    case Fundamentals.QuickState.Ok:
                        return LocalizationHelper.Translate("{StripPrintoutTaskItemQuickStateOk}");
                    case Fundamentals.QuickState.NotOk:
                        return LocalizationHelper.Translate("{StripPrintoutTaskItemQuickStateNotOk}");
                    case Fundamentals.QuickState.Excluded:
                        return LocalizationHelper.Translate("{StripPrintoutTaskItemQuickStateExcluded}");
                    case Fundamentals.QuickState.ItemSpecific:
                        return ItemSpecificQuickState;
                    default:
                        throw new InvalidOperationException("Unknown quick state: " + Item.QuickState);
                }
            }
        }

        protected virtual string ItemSpecificQuickState
        {
            // Default text for the ItemSpecific quick state; a subclass can override this to print
            // its own state.
            get { return ValueNotAvailable; }
        }

        public string ToleranceState
        {
            get
            {
                // A null InTolerance gives the not-available text, while false and true give the
                // out-of-tolerance and in-tolerance strings.
                if (Item.InTolerance != null)
                {
                    if (Item.InTolerance == false)
                    {
                        return LocalizationHelper.Translate("{StripPrintoutTaskItemToleranceStateOutOfTolerance}");
                    }

                    return LocalizationHelper.Translate("{StripPrintoutTaskItemToleranceStateInTolerance}");
                }

                return ValueNotAvailable;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public virtual IReportPart GetItemSpecificBody(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // The default body is a new Report(false) with nothing added; overrides can supply
            // item-specific parts.
            return new Report(false);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        protected static IProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart> GetConfiguration<TProtocolPart>(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurationList, MethodProtocolSection section)
        {
            // Single throws unless exactly one configuration matches the section, and the cast
            // throws InvalidCastException if that configuration is not for TProtocolPart.
            var result = (IProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>) configurationList.Single(c => c.Section == section);
            return result;
        }
    }
}
