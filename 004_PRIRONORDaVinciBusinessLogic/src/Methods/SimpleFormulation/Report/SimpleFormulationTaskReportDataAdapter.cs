/*
 * Supplies the simple formulation parts of a task printout on top of
 * WeighingTaskReportDataAdapter. It narrows the task's items to those to be printed and wraps each
 * one in a SimpleFormulationItemReportDataAdapter. It also builds a task-specific block of flask
 * volume, reference weight, expiry date and production date lines. Each line is flagged by whether
 * the protocol configuration enables that part and whether the method requires the value or the
 * task holds it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Report
{
    public class SimpleFormulationTaskReportDataAdapter : WeighingTaskReportDataAdapter
    {
        #region Constructors and Destructors

        public SimpleFormulationTaskReportDataAdapter(ISimpleFormulationTask task)
            : base(task)
        {
        }

        #endregion

        #region Public Properties

        public override IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters
        {
            get
            {
                // The query is lazy: items are cast, filtered and wrapped again on every
                // enumeration, and DateTimeNow is read at that time. Cast throws
                // InvalidCastException for an item that is not an ISimpleFormulationItem. When the
                // method has predefined items, every item is kept; otherwise only items with a
                // result are kept, so three items of which one is weighed yield one adapter.
                var result =
                    Task.Items.Cast<ISimpleFormulationItem>()
                        .Where(item => item.Task.Method.PredefinedItems || item.HasResult)
                        .Select(item => new SimpleFormulationItemReportDataAdapter(item) { DateTimeNow = DateTimeNow })
                        .Cast<WeighingResultItemReportDataAdapter>();

                return result;
            }
        }

        #endregion

        #region Public Methods and Operators

        public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
        {
            // Both casts assume the base Task and Method are the simple formulation types and
            // throw InvalidCastException otherwise.
            var task = (ISimpleFormulationTask)Task;
            var method = (ISimpleFormulationMethod)Method;

            // All texts are computed up front, even for lines whose flag ends up false; a null
            // date or flask volume becomes ValueNotDefined.
            var expiryDateAvailable = task.ExpiryDate != null;
            var expiryDate = task.ExpiryDate != null ? task.ExpiryDate.Value.ToDateString() : ValueNotDefined;
            var flaskVolumeMandatory = method.IsFlaskVolumeMandatory;
            // For example, a flask volume of 100 gives "100 " plus the translated unit text,
            // joined with the invariant culture.
            var flaskVolume = task.FlaskVolume != null ? string.Format(CultureInfo.InvariantCulture, "{0} {1}", NumberHelper.ToString(task.FlaskVolume), LocalizationHelper.Translate("{StripPrintoutTaskUnitMilliliter}")) : ValueNotDefined;
            var referenceWeightMandatory = method.IsReferenceWeightMandatory;
            var referenceWeight = task.ReferenceWeight.Format(ValueNotDefined);
            var productionDateAvailable = task.ProductionDate != null;
            var productionDate = task.ProductionDate != null ? task.ProductionDate.Value.ToDateString() : ValueNotDefined;

            // Because && binds tighter than ||, the outer flag is true exactly when at least one
            // of the four inner flags below is true. A part that is active in the configuration
            // but lacks its value, such as a null expiry date, does not count.
            var result = new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.CurrentFlaskVolume) && flaskVolumeMandatory || configuration.IsPartActive(MethodProtocolPartTask.CurrentReferenceWeight) && referenceWeightMandatory || configuration.IsPartActive(MethodProtocolPartTask.ExpiryDate) && expiryDateAvailable || configuration.IsPartActive(MethodProtocolPartTask.ProductionDate) && productionDateAvailable)
            {
                ReportParts = new IReportPart[]
                {
                    new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.CurrentFlaskVolume) && flaskVolumeMandatory)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body3, "{StripPrintoutTaskItemFlaskVolume}", flaskVolume)
                        }
                    },
                    new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.CurrentReferenceWeight) && referenceWeightMandatory)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body3, "{StripPrintoutTaskItemReferenceWeight}", referenceWeight)
                        }
                    },
                    new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.ExpiryDate) && expiryDateAvailable)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body3, "{StripPrintoutTaskItemExpiryDate}", expiryDate)
                        }
                    },
                    new BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.ProductionDate) && productionDateAvailable)
                    {
                        ReportParts = new IReportPart[]
                        {
                            new ReportLine(Outline.Body3, "{StripPrintoutTaskItemProductionDate}", productionDate)
                        }
                    }
                }
            };

            return result;
        }

        #endregion
    }
}
