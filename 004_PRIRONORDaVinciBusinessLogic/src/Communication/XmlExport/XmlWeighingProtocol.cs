/*
 * Builds an XML weighing protocol for one weighing task. The constructor stores the task, and the
 * AddContent override writes a single Task element. That element holds the translated method name
 * and type, the task identifiers, and one Result per item whose quick state is not Undefined. Each
 * Result carries its result identifiers, then either a density value or a concentration plus the
 * weighing data of one or two steps. Weighing data are the net, tare, gross and, for SQC items,
 * net-excluding-packaging weights, each with a unit attribute. Helpers return null for parts that
 * do not apply, and units that cannot be mapped raise exceptions that abort the export.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Ioc;
using System.Diagnostics.CodeAnalysis;
using IO = System.IO;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    /// <summary>
    /// Supplies only the root name, the versions and the content; element creation, timestamp
    /// formatting, boolean attributes and schema lookup come from XmlProtocolBase.
    /// </summary>
    public class XmlWeighingProtocol : XmlProtocolBase
    {
        #region Constants

        /// <summary>
        /// Resource id of the embedded XSD that GetEmbeddedSchema hands to the base lookup.
        /// </summary>
        private const string SchemaResourceId = "WeighingProtocol_xsd";

        #endregion
        #region Fields and Properties

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is more appropriate")]
        public new static IO.Stream GetEmbeddedSchema()
        {
            return XmlProtocolBase.GetEmbeddedSchema(SchemaResourceId);
        }

        /// <summary>
        /// Source of every value written; it is set once in the constructor and cannot be null
        /// after it.
        /// </summary>
        private readonly IWeighingTask _weighingTask;

        #endregion

        /// <summary>
        /// Fixes the root name to WeighingProtocol and the protocol version to 1.0; a null task
        /// throws through ParameterHelper before anything is stored.
        /// </summary>
        public XmlWeighingProtocol(DateTime timestamp, IWeighingTask weighingTask)
            : base("WeighingProtocol", new Version(1, 0), timestamp)
        {
            ParameterHelper.ThrowIfNull(weighingTask, "weighingTask");
            
            _weighingTask = weighingTask;
        }

        /// <summary>
        /// Namespace version 3 is separate from the 1.0 protocol version passed to the base
        /// constructor.
        /// </summary>
        protected override int NamespaceVersion
        {
            get { return 3; }
        }

        protected override void AddContent(XElement rootElement)
        {
            // The whole protocol body is one Task element, and everything else hangs under it.
            rootElement.Add(CreateTaskElement());
        }

        private XElement CreateTaskElement()
        {
            // The method name is translated, while the method type is written as the raw enum
            // name.
            var taskElement = CreateElement("Task",
                                            new XAttribute("methodName", LocalizationHelper.Translate(_weighingTask.Method.MethodName)),
                                            new XAttribute("methodType", _weighingTask.Method.MethodType.ToString()),
                                            CreateTaskIdentifiersElement(),
                                            CreateResultsElement());
            return taskElement;
        }

        private XElement CreateTaskIdentifiersElement()
        {
            // TaskIdCount decides how many of the three fixed name/value pairs are written: 0
            // returns null instead of an empty TaskIdentifiers element, 2 writes pairs 1 and 2,
            // and a count above 3 still writes only three.
            byte taskIdCount = _weighingTask.Method.TaskIdCount;
            if (taskIdCount == 0)
            {
                return null;
            }
            var element = CreateElement("TaskIdentifiers");
            if (taskIdCount >= 1)
            {
                element.Add(CreateTaskIdentifierElement(_weighingTask.Method.TaskIdName1, _weighingTask.TaskIdValue1));
                if (taskIdCount >= 2)
                {
                    element.Add(CreateTaskIdentifierElement(_weighingTask.Method.TaskIdName2, _weighingTask.TaskIdValue2));
                    if (taskIdCount >= 3)
                    {
                        element.Add(CreateTaskIdentifierElement(_weighingTask.Method.TaskIdName3, _weighingTask.TaskIdValue3));
                    }
                }
            }
            return element;
        }

        private XElement CreateTaskIdentifierElement(string taskIdName, string value)
        {
            // A missing identifier value becomes empty text, so the element is still written with
            // its translated description.
            value = value ?? string.Empty;
            var element = CreateElement("TaskIdentifier",
                                        new XAttribute("description", LocalizationHelper.Translate(taskIdName)),
                                        value);
            return element;
        }

        private XElement CreateResultsElement()
        {
            // Items in state Undefined are left out. Cast throws if any item in Items does not
            // implement IWeighingResultItem.
            var items = _weighingTask.Items.Cast<IWeighingResultItem>().Where(x => x.QuickState != QuickState.Undefined);
            return CreateElement(
                "Results",
                items.Select(CreateResultElement));
        }

        private XElement CreateResultElement(IWeighingResultItem item)
        {
            // A null comment stays null rather than being translated. Together with
            // CreateResultCommentAttribute, a null or empty comment yields no exclusionComment
            // attribute.
            string comment = item.Comment != null ? LocalizationHelper.Translate(item.Comment) : null;
            var element = CreateElement(
                "Result",
                CreateResultQuickStateAttribute(item.QuickState),
                CreateResultCommentAttribute(comment));

            AddResultIdentifiers(element, item);

            // Density tasks get only a Density element, with no concentration and no weighing
            // data; other tasks continue below.
            bool isDensityMethod = item.Task is IDensityDeterminationTask;

            if (isDensityMethod)
            {
                element.Add(CreateDensityElement(item));
                return element;
            }

            // For non-solution items this adds nothing, since CreateConcentrationElement returns
            // null and XElement.Add ignores null.
            element.Add(CreateConcentrationElement(item));
            // Items with a second step report both steps inside ResultSteps instead of a single
            // Weighing element.
            var itemWithSecondStep = item as IWeighingResultItemWithSecondStep;
            if (itemWithSecondStep != null)
            {
                element.Add(CreateResultStepsElement(itemWithSecondStep));
                return element;
            }

            element.Add(CreateWeighingElement(item.Result));
            return element;
        }

        private static XAttribute CreateResultQuickStateAttribute(QuickState quickState)
        {
            // Only states other than Ok are written, as the enum name. Undefined never reaches
            // this point because CreateResultsElement filters it out.
            if (quickState == QuickState.Ok)
            {
                return null;
            }
            return new XAttribute("quickState", quickState.ToString());
        }

        private static XAttribute CreateResultCommentAttribute(string comment)
        {
            if (string.IsNullOrEmpty(comment))
            {
                return null;
            }
            return new XAttribute("exclusionComment", comment);
        }

        private void AddResultIdentifiers(XElement element, IWeighingResultItem item)
        {
            // Unlike task identifiers, a count of 0 simply adds nothing. The identifiers go
            // straight onto the Result element, up to three.
            byte resultIdCount = _weighingTask.Method.ResultIdCount;
            if (resultIdCount >= 1)
            {
                element.Add(CreateResultIdentifierElement(1, _weighingTask.Method.ResultIdName1, item.ResultIdValue1));
                if (resultIdCount >= 2)
                {
                    element.Add(CreateResultIdentifierElement(2, _weighingTask.Method.ResultIdName2, item.ResultIdValue2));
                    if (resultIdCount >= 3)
                    {
                        element.Add(CreateResultIdentifierElement(3, _weighingTask.Method.ResultIdName3, item.ResultIdValue3));
                    }
                }
            }
        }

        private XElement CreateResultIdentifierElement(int index, string resultIdName, string value)
        {
            value = value ?? string.Empty;
            // The element name carries the index, giving ResultIdentifier1 to ResultIdentifier3,
            // while all task identifiers share one element name.
            var element = CreateElement(
                "ResultIdentifier" + index,
                new XAttribute("description", LocalizationHelper.Translate(resultIdName)),
                value);
            return element;
        }

        private XElement CreateConcentrationElement(IWeighingResultItem item)
        {
            // Only solution items carry a concentration. The casts below assume the item's task
            // and method are the solution variants, and they throw otherwise.
            var solutionItem = item as ISolutionItem;
            if (solutionItem == null)
            {
                return null;
            }
            var solutionTask = (ISolutionTask) solutionItem.Task;
            var solutionMethod = (ISolutionMethod) solutionItem.Task.Method;
            // A diluted stock solution takes the unit string stored on the task. Otherwise the
            // method's target unit type picks the gravimetric or the volumetric mapping; for
            // example, a gravimetric method with MilligramPerGram writes unit "mg/g".
            string unitAsString = solutionMethod.SolutionType == SolutionType.DilutedStockSolution
                                      ? solutionTask.StockSolutionConcentrationUnit
                                      : solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric
                                            ? GetConcentrationUnitAsString(
                                                       solutionMethod.ConcentrationUnit)
                                            : GetConcentrationUnitAsString(
                                                       solutionMethod.
                                                           VolumetricConcentrationUnit);

            // The value follows only the target unit type, also for diluted stock solutions. There
            // the unit comes from the task, but the number still comes from ActualConcentration or
            // ActualVolumetricConcentration.
            var value = solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric
                                            ? solutionItem.ActualConcentration
                                            : solutionItem.ActualVolumetricConcentration;

            // When no concentration value exists there is no Concentration element, even though
            // the unit has already been resolved.
            if (value == null)
            {
                return null;
            }

            var element = CreateElement("Concentration",
                                        new XAttribute("unit", unitAsString),
                                        value.GetFormattedValue());

            return element;
        }

        private XElement CreateDensityElement(IWeighingResultItem item)
        {
            var effectiveDensity = item as IDensityDeterminationItem;
            if (effectiveDensity == null)
            {
                return null;
            }
            // Without a density value no element is written. Otherwise NumberHelper formats the
            // number, and the unit comes from the task's density method; for example,
            // KilogramPerCubicMeter gives unit "kg/m3".
            var densityValue = effectiveDensity.Density;
            if (densityValue == null)
            {
                return null;
            }
            var method = (IDensityDeterminationMethod) effectiveDensity.Task.Method;
            string unitAsString = GetDensityUnitAsString(method.DensityUnit);
            string value = NumberHelper.ToString(densityValue.Value);

            var element = CreateElement("Density",
                                        new XAttribute("unit", unitAsString),
                                        value);
            return element;
        }

        private XElement CreateResultStepsElement(IWeighingResultItemWithSecondStep itemWithSecondStep)
        {
            // Both steps are passed even when one result is null, because CreateResultStepElement
            // returns null for a missing step rather than an empty ResultStep.
            var element = CreateElement(
                "ResultSteps",
                CreateResultStepElement(itemWithSecondStep.Result),
                CreateResultStepElement(itemWithSecondStep.ResultOfSecondWeighingStep)
                );

            return element;
        }

        private XElement CreateResultStepElement(IWeighingResult result)
        {
            if (result == null)
            {
                return null;
            }
            var element = CreateElement(
                "ResultStep",
                CreateWeighingElement(result)
                );
            return element;
        }

        private XElement CreateWeighingElement(IWeighingResult result)
        {
            if (result == null)
            {
                return null;
            }
            // The timestamp attribute is formatted by the base class from the result's own
            // timestamp, not from the protocol timestamp.
            var element = CreateElement(
                "Weighing",
                new XAttribute("timestamp", GetTimestampString(result.ResultTimestamp))
                );
            AddWeighingDataElements(element, result);
            return element;
        }

        private void AddWeighingDataElements(XElement element, IWeighingResult weighingResult)
        {
            // Children are added in a fixed order: net, tare, gross, net excluding packaging (SQC
            // only), Stable, then AlibiId.
            element.Add(CreateNetWeightValueElement(weighingResult));
            element.Add(CreateTareWeightValueElement(weighingResult));
            element.Add(CreateGrossWeightValueElement(weighingResult));
            element.Add(CreateNetExcludingPackagingElement(weighingResult));
            element.Add(CreateElement("Stable", CreateBooleanText(weighingResult.StableWeight)));
            // The alibi memory service is resolved from the service locator on every call, and
            // AlibiId is written only while the service reports enabled.
            if (ServiceLocator.Default.GetInstance<IAlibiMemoryService>().IsEnabled)
            {
                element.Add(CreateElement("AlibiId", weighingResult.AlibiId));
            }
        }

        private XElement CreateNetWeightValueElement(IWeighingResult weighingResult)
        {
            var netWeight = weighingResult.NetWeight;
            string netWeightString = WeightHelper.GetFormattedWeight(netWeight.Value, netWeight.Precision);
            var element = CreateWeightValueElement(
                "NetWeight", netWeightString, netWeight.Unit, netWeight.CustomUnit);
            // The calculated flag is taken from the net weight itself.
            element.Add(XmlProtocolBase.CreateBooleanAttribute("calculated", netWeight.IsCalculated));

            return element;
        }

        private XElement CreateGrossWeightValueElement(IWeighingResult weighingResult)
        {
            var grossWeight = weighingResult.GrossWeight;
            string grossWeightString = WeightHelper.GetFormattedWeight(grossWeight.Value, grossWeight.Precision);
            var element = CreateWeightValueElement(
                "GrossWeight", grossWeightString, grossWeight.Unit, grossWeight.CustomUnit);
            return element;
        }

        private XElement CreateTareWeightValueElement(IWeighingResult weighingResult)
        {
            var tareWeight = weighingResult.TareWeight;
            // A zero tare is written as empty text, but the TareWeight element is still present
            // with its unit and pretared attribute.
            string tareWeightString = weighingResult.TareWeight.Value == 0 ? string.Empty :
                WeightHelper.GetFormattedWeight(tareWeight.Value, tareWeight.Precision);
            var element = CreateWeightValueElement(
                "TareWeight", tareWeightString, tareWeight.Unit, tareWeight.CustomUnit);
            // pretared is true only for TareStatus.Pretared.
            element.Add(XmlProtocolBase.CreateBooleanAttribute("pretared", weighingResult.TareStatus == Devices.MtRpc.Weighing.TareStatus.Pretared));
            return element;
        }

        private XElement CreateNetExcludingPackagingElement(IWeighingResult weighingResult)
        {
            // Only SQC items can have this element; all others return null.
            var sqcWeighingItem = weighingResult.Item as ISqcWeighingItem;
            if (sqcWeighingItem == null)
            {
                return null;
            }
            var itemTemplate = (ISqcWeighingItemTemplate) sqcWeighingItem.ItemTemplate;
            bool isPackagingTareEnabled = itemTemplate.PackagingTare != null;
            bool isLiquidSampleEnabled = itemTemplate.IsLiquidSampleEnabled;
            // Enabled when the template has liquid samples or a packaging tare. For example,
            // liquid sample off and PackagingTare null give no element.
            bool isNetExcludingPkgEnabled = isLiquidSampleEnabled ? true : isPackagingTareEnabled;
            if (isNetExcludingPkgEnabled)
            {
                var netExcludingPackaging = sqcWeighingItem.NetExcludingPackagingTare;
                string netExcludingPkgString = WeightHelper.GetFormattedWeight(
                    netExcludingPackaging.Value, netExcludingPackaging.Precision);
                var element = CreateWeightValueElement(
                    "NetExcludingPackaging", netExcludingPkgString, netExcludingPackaging.Unit, netExcludingPackaging.CustomUnit);
                // Always marked calculated, unlike net weight, whose flag comes from the data.
                element.Add(XmlProtocolBase.CreateBooleanAttribute("calculated", true));
                return element;
            }
            return null;
        }

        private XElement CreateWeightValueElement(
            string localName, string value, Devices.MtRpc.Weighing.WeightUnit weightUnit, Devices.Helpers.CustomUnitDefinition customUnitDefinition)
        {
            return CreateElement(localName, value, CreateUnitAttribute(weightUnit, customUnitDefinition));
        }

        private static XAttribute CreateUnitAttribute(Devices.MtRpc.Weighing.WeightUnit weightUnit, Devices.Helpers.CustomUnitDefinition customUnitDefinition)
        {
            // Custom2 throws NotSupportedException, and Custom1 without a definition throws
            // ArgumentOutOfRangeException. Either exception leaves this method and stops the whole
            // export.
            if (weightUnit == Devices.MtRpc.Weighing.WeightUnit.Custom2)
            {
                throw new NotSupportedException("Custom2 unit is not yet supported.");
            }
            if (weightUnit == Devices.MtRpc.Weighing.WeightUnit.Custom1 && customUnitDefinition == null)
            {
                throw new ArgumentOutOfRangeException("customUnitDefinition", "Missing Custom1 unit definition.");
            }
            // Custom1 is written as the custom definition's name; every other unit goes through
            // WeightUnitStringMapper.
            var unit = weightUnit == Devices.MtRpc.Weighing.WeightUnit.Custom1
                               ? customUnitDefinition.Name
                               : WeightUnitStringMapper.GetStringValue(weightUnit);
            return new XAttribute("unit", unit);
        }
        #region Helper methods

        private static string GetConcentrationUnitAsString(DosingConcentrationUnit unit)
        {
            // Maps gravimetric units to their symbols; any value not listed throws
            // ArgumentOutOfRangeException.
            switch (unit)
            {
                case DosingConcentrationUnit.MicrogramPerGram:
                    return "µg/g";
                case DosingConcentrationUnit.MilligramPerGram:
                    return "mg/g";
                case DosingConcentrationUnit.GramPerGram:
                    return "g/g";
                case DosingConcentrationUnit.PartsPerMillion:
                    return "ppm";
            }
            throw new ArgumentOutOfRangeException("Unknown concentration unit: " + unit);
        }

        private static string GetConcentrationUnitAsString(
            DosingVolumetricConcentrationUnit unit)
        {
            switch (unit)
            {
                // None maps to empty text, so a volumetric method without a unit writes unit="".
                case DosingVolumetricConcentrationUnit.None:
                    return string.Empty;
                    case DosingVolumetricConcentrationUnit.MolPerLiter:
                    return "mol/l";
                case DosingVolumetricConcentrationUnit.MillimolPerLiter:
                    return "mmol/l";
                case DosingVolumetricConcentrationUnit.MicrogramPerMilliliter:
                    return "µg/ml";
                case DosingVolumetricConcentrationUnit.MilligramPerMilliliter:
                    return "mg/ml";
                case DosingVolumetricConcentrationUnit.GramPerMilliliter:
                    return "g/ml";
                case DosingVolumetricConcentrationUnit.GramPerLiter:
                    return "g/l";
            }
            throw new ArgumentOutOfRangeException("Unknown concentration unit: " + unit);
        }

        private static string GetDensityUnitAsString(DensityUnit unit)
        {
            // Unlisted density units throw and abort the export.
            switch (unit)
            {
                case DensityUnit.GramPerCubicCentimeter:
                    return "g/cm3";
                case DensityUnit.KilogramPerCubicMeter:
                    return "kg/m3";
                case DensityUnit.GramPerLiter:
                    return "g/l";
            }
            throw new ArgumentOutOfRangeException("Unknown density unit: " + unit);
        }

        #endregion
    }
}
