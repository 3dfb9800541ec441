using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Describes the common functionality of an individual or combined test weight.
    /// </summary>
    public interface ITestWeight : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the name of the test weight which is unique and provided by the user.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the <see cref="PRIRONOR.DaVinci.Database.WeightClass"/> of the test weight.
        /// </summary>
        WeightClass WeightClass { get; }

        /// <summary>
        /// Gets the test weight's nominal weight value.
        /// </summary>
        decimal NominalWeight { get; }

        /// <summary>
        /// Gets the test weight's nominal weight unit.
        /// </summary>
        WeightUnit NominalWeightUnit { get; }

        /// <summary>
        /// Gets the test weight's actual weight value.
        /// </summary>
        decimal? ActualWeight { get; }

        /// <summary>
        /// Gets the test weight's actual weight unit.
        /// </summary>
        WeightUnit? ActualWeightUnit { get; }

        /// <summary>
        /// Gets the unique id that represents the test weight as a routine test.
        /// </summary>
        Guid ExternalId { get; }

        /// <summary>
        /// Gets the history id of the test weight.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        long GetOrCreateHistoryId();

        /// <summary>
        /// Gets the test weight's unique id as specified by PTB (available for a calibrated test weight's only).
        /// </summary>
        string WeightId { get; }

        /// <summary>
        /// Gets the test weight set's unique id as specified by PTB (available for a weight belonging to test weight set only).
        /// </summary>
        string WeightSetId { get; }

        /// <summary>
        /// Gets the test weight info text, containing a string representation of asset number and nominal weight.
        /// </summary>
        string TestWeightInfo { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is configured.
        /// </summary>
        bool IsConfigured { get; }
    }
}
