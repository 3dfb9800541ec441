/*
 * Builds the XML protocol for one interval weighing task. AddContent puts a single Task element
 * under the root it is given, and private builders add the identifiers, leveling state, interval
 * and results below it. Results keep only the items that hold capture results. Each capture
 * becomes a timestamp in seconds with a net weight and an optional overload or underload status.
 * Helpers that return null leave their element or attribute out, because LINQ to XML skips null
 * content.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    /// <summary>
    /// Class to generate an Xml interval weighing protocol.
    /// </summary>
    public class XmlIntervalWeighingProtocol : XmlProtocolBase
    {
        #region Fields

        /// <summary>
        /// Resource key handed to the base class to locate the embedded XSD for this protocol type.
        /// </summary>
        private const string SchemaResourceId = "WeighingProtocol_Ivw_xsd";
        /// <summary>
        /// Set once in the constructor after the null guard and read by every element builder, so
        /// the builders never receive a null task from AddContent.
        /// </summary>
        private readonly IIntervalWeighingTask _weighingTask;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the XML schema that defines existing interval weighing protocols.
        /// </summary>
        /// <value>The embedded schema.</value>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is more appropriate")]
        public static Stream GetEmbeddedSchema()
        {
            // Each call returns a new stream from the base class, so the caller decides when to
            // dispose it.
            return XmlProtocolBase.GetEmbeddedSchema(SchemaResourceId);
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlIntervalWeighingProtocol"/> class.
        /// </summary>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="weighingTask">The weighing task to generate the protocol for.</param>
        public XmlIntervalWeighingProtocol(DateTime timestamp, IIntervalWeighingTask weighingTask)
            : base("WeighingProtocol", new Version(1, 0), timestamp)
        {
            // Guarding here lets the builders dereference the task and its Method without further
            // checks.
            _weighingTask = weighingTask.ThrowIfNull("weighingTask");
        }

        #endregion

        #region Protected Methods

        ///<summary>
        /// Gets the namespace version.
        ///</summary>
        ///
        ///<returns>
        /// The namespace version.
        ///</returns>
        protected override int NamespaceVersion
        {
            get
            {
                // Fixed at 1, independent of the Version(1, 0) passed to the base constructor.
                return 1;
            }
        }

        /// <summary>
        /// Add content to the protocol element.
        /// </summary>
        /// <param name="rootElement">The root element.</param>
        protected override void AddContent(XElement rootElement)
        {
            // Every protocol describes exactly one task, so the root gets one Task child.
            XElement taskElement = CreateTaskElement(_weighingTask);
            rootElement.Add(taskElement);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The identifiers helper can return null, so Task then has no TaskIdentifiers child.
        /// methodType is the converted enum value, and nrOfMeasurements is taken from the task's
        /// current count at export time.
        /// </summary>
        private XElement CreateTaskElement(IIntervalWeighingTask weighingTask)
        {
            // Create the task element. The process start timestamp is added only if it's present.
            var taskElement = CreateElement("Task",
                new XAttribute("methodName", LocalizationHelper.Translate(weighingTask.Method.MethodName)),
                new XAttribute("methodType", Convert.ToString(weighingTask.Method.MethodType)),
                new XAttribute("nrOfMeasurements", weighingTask.CurrentNumberOfMeasurements),
                CreateTaskIdentifiersElement(weighingTask),
                CreateLevelingElement(weighingTask),
                CreateIntervalElement(weighingTask),
                CreateResultsElement(weighingTask));

            if (weighingTask.ProcessStartTimestamp != null)
            {
                taskElement.Add(new XAttribute("processStart", XmlProtocolBase.GetTimestampString(weighingTask.ProcessStartTimestamp.Value)));
            }

            return taskElement;
        }

        /// <summary>
        /// Emits one TaskIdentifier per configured slot, in slot order and capped at three by the
        /// nesting. For example, TaskIdCount 2 gives the name and value pairs for slots 1 and 2,
        /// and a count of 5 still gives only three. A count of 0 returns null, so no empty
        /// TaskIdentifiers element is written.
        /// </summary>
        private XElement CreateTaskIdentifiersElement(IWeighingTask weighingTask)
        {
            byte taskIdCount = weighingTask.Method.TaskIdCount;
            if (taskIdCount == 0)
            {
                return null;
            }

            XElement taskIdentifiersElement = CreateElement("TaskIdentifiers");

            if (taskIdCount >= 1)
            {
                taskIdentifiersElement.Add(CreateTaskIdentifierElement(weighingTask.Method.TaskIdName1,
                    weighingTask.TaskIdValue1));

                if (taskIdCount >= 2)
                {
                    taskIdentifiersElement.Add(CreateTaskIdentifierElement(weighingTask.Method.TaskIdName2,
                        weighingTask.TaskIdValue2));

                    if (taskIdCount >= 3)
                    {
                        taskIdentifiersElement.Add(CreateTaskIdentifierElement(weighingTask.Method.TaskIdName3,
                            weighingTask.TaskIdValue3));
                    }
                }
            }

            return taskIdentifiersElement;
        }

        private XElement CreateTaskIdentifierElement(string taskIdName, string value)
        {
            // A missing value becomes empty text, so the identifier element is still written with
            // its translated description.
            value = value ?? String.Empty;
            var taskIdentifierElement = CreateElement("TaskIdentifier",
                                                      new XAttribute("description",
                                                                     LocalizationHelper.Translate(taskIdName)), value);
            return taskIdentifierElement;
        }

        /// <summary>
        /// LevelingState is always present, even when neither flag is known and it ends up with no
        /// attributes.
        /// </summary>
        private XElement CreateLevelingElement(IIntervalWeighingTask weighingTask)
        {
            var levelStateElement = CreateElement("LevelingState");

            // in level at start and in level at end are optional.
            if (weighingTask.InLevelAtStart != null)
            {
                levelStateElement.Add(CreateBooleanAttribute("inLevelAtStart", weighingTask.InLevelAtStart.Value));
            }

            if (weighingTask.InLevelAtEnd != null)
            {
                levelStateElement.Add(CreateBooleanAttribute("inLevelAtEnd", weighingTask.InLevelAtEnd.Value));
            }

            return levelStateElement;
        }

        private XElement CreateIntervalElement(IIntervalWeighingTask task)
        {
            if (task == null)
            {
                return null;
            }
            // The attribute names, including the spelling of aproximateInterval, are part of the
            // output format, so readers of the protocol depend on them as written.
            return CreateElement(
                "Interval",
                new XAttribute("aproximateInterval", task.ApproximateIntervalBetweenWeights.Value),
                new XAttribute("calculatedActualInterval", task.CalculatedActualIntervalBetweenWeights.Value));

        }

        private XElement CreateResultsElement(IWeighingTask task)
        {
            //// We only want to include those interval weighing items that have been captured and actually contain interval weighing results.
            var weighingItemsContainingResults = from item in task.Items.Cast<IIntervalWeighingItem>()
                                                 where item.IntervalWeighingCaptureResults.Any()
                                                 select item;

            // Select is lazy, so the Cast and filter run only when CreateElement enumerates the
            // content. Cast throws InvalidCastException if any item is not an
            // IIntervalWeighingItem. If no item has results, Results is written as an empty
            // element.
            var resultItemElements = weighingItemsContainingResults.Select(CreateResultItemElement);
            var resultsElement = CreateElement("Results", resultItemElements);
            return resultsElement;
        }

        private XElement CreateResultItemElement(IIntervalWeighingItem item)
        {
            var element = CreateElement("ResultItem");

            // Each capture result in this list becomes one CaptureResult child, added in the order
            // the item returns them.
            var captureResults = new List<IntervalWeighingCaptureResult>(item.IntervalWeighingCaptureResults);
            captureResults.DoForEach(result => element.Add(CreateCaptureResultElement(result)));

            return element;
        }

        private XElement CreateCaptureResultElement(IntervalWeighingCaptureResult captureResult)
        {
            // The interval is divided by 1000 after the decimal cast, so the fraction is kept, and
            // it is printed with three decimals in invariant culture. For example, 12345 becomes
            // "12.345" and 500 becomes "0.500", with a dot as separator regardless of machine
            // locale.
            string seconds = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", (decimal)captureResult.TimeIntervalSinceProcessStart / 1000);

            var element = CreateElement("CaptureResult",
                new XAttribute("secondsSinceProcessStart", seconds),
                CreateNetWeightElement(captureResult));

            return element;
        }

        private XElement CreateNetWeightElement(IntervalWeighingCaptureResult captureResult)
        {
            // The unit attribute comes from the mapper, weightStatus appears only for overload or
            // underload states, and the net weight value is written as the element's text.
            var netWeightElement = CreateElement("NetWeight",
                new XAttribute("unit", WeightUnitStringMapper.GetStringValue(captureResult.Unit)),
                CreateWeightStatusAttribute(captureResult),
                captureResult.NetWeightValue);
            return netWeightElement;
        }

        private static XAttribute CreateWeightStatusAttribute(IntervalWeighingCaptureResult captureResult)
        {
            // Plain and type-range variants collapse to one "Overload" or "Underload" value. Any other
            // status returns null, and LINQ to XML skips a null content item, so the weightStatus
            // attribute is simply absent.
            switch (captureResult.WeightStatus)
            {
                case WeightStatus.Overload:
                case WeightStatus.TypeOver:
                    {
                        return new XAttribute("weightStatus", "Overload");
                    }
                case WeightStatus.Underload:
                case WeightStatus.TypeUnder:
                    {
                        return new XAttribute("weightStatus", "Underload");
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        #endregion
    }
}
