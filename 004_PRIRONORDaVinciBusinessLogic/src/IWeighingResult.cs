using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a interface of weighing result.
    /// </summary>
    /// <remarks>
    /// Weighing results are stored in weighing result items of a wegiing task.
    /// </remarks>
    public interface IWeighingResult : System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Gets result identifier;
        /// </summary>
        /// <remarks>
        /// This property returns null, if the instance is new or still temporary;
        /// </remarks>
        System.Nullable<long> ResultId { get; }

        /// <summary>
        /// Gets the weighing result item.
        /// </summary>
        IWeighingResultItem Item { get; }

        /// <summary>
        /// Gets creation datetime.
        /// </summary>
        System.DateTime CreatedAt { get; }

        /// <summary>
        /// Gets or sets result timestamp;
        /// </summary>
        System.DateTime ResultTimestamp { get; set; }

        /// <summary>
        /// Gets a value indicating whether the timestamp could be determined correct.
        /// </summary>
        bool IsResultTimestampValid { get; }

        /// <summary>
        /// Gets or sets comment;
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the weight is in tolerance; value is <b>null</b>, if mode is not active;
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        System.Nullable<bool> InTolerance { get; set; }

        /// <summary>
        /// Gets or sets the gross weight.
        /// </summary>
        ResultWeight GrossWeight { get; set; }

        /// <summary>
        /// Gets or sets the net weight.
        /// </summary>
        ResultWeight NetWeight { get; set; }

        /// <summary>
        /// Gets or sets the tare weight.
        /// </summary>
        ResultWeight TareWeight { get; set; }

        /// <summary>
        /// Gets or sets the tare type.
        /// </summary>
        TareStatus TareStatus { get; set; }

        /// <summary>
        /// Gets or sets the info weight.
        /// </summary>
        ResultWeight InfoWeight { get; set; }

        /// <summary>
        /// Gets or sets the weight unit.
        /// </summary>
        WeightUnit WeightUnit { get; set; }

        /// <summary>
        /// Gets or sets the alibi id.
        /// </summary>
        System.Nullable<int> AlibiId { get; set; }

        /// <summary>
        /// Gets or sets the legal for trade mode.
        /// </summary>
        LftMode LegalForTrade { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if the level monitoring is approved.
        /// The value is null, if this type of monitoring is not supported.
        /// </summary>
        System.Nullable<bool> InLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, the state of the weight change detection.
        /// The value is null, if SmartWeight mode is not active;
        /// </summary>
        System.Nullable<StaticDetectionResultState> StaticDetectionState { get; set; }

        /// <summary>
        /// Gets or sets the ApproximateWeighingError.
        /// </summary>
        Weight ApproximateWeighingError { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if the weighing weight has been below the min weigh;
        /// </summary>
        System.Nullable<bool> BelowMinWeigh { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if the weight is stable or unstable;
        /// </summary>
        bool StableWeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if the result is a mean value; 
        /// </summary>
        bool IsMeanValueResult { get; set; }

        /// <summary>
        /// Gets or sets a value indicating approved weighing values of the result by Gravimetric Process Control; 
        /// </summary>
        System.Nullable<bool> GwpApproved { get; set; }

        /// <summary>
        /// Gets a value whether the result is temporary, means it is not persisted yet;
        /// </summary>
        bool IsTemporary { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deleted; otherwise, <c>false</c>.
        /// </value>
        bool IsDeleted { get; }

        /// <summary>
        /// Gets a value defining, whether a change has changed a property of this object, that is tracked in an audit trail;
        /// </summary>
        bool HasAuditTrailRelevantChanges { get; }

        /// <summary>
        /// Gets or sets a value indicating, if this result was adjusted;
        /// The value is null, if adjustment is not supported;
        /// </summary>
        System.Nullable<bool> IsAdjusted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating, if all adjustment tests were ok;
        /// The value is null, if the result wasn't adjusted;
        /// </summary>
        System.Nullable<bool> AreAllTestsPassed { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has been disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has been disposed; otherwise, <c>false</c>.
        /// </value>
        bool IsDisposed { get; }
    }
}
