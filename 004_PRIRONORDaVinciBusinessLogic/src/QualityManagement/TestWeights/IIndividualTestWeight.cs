using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Describes an individual test weight.
    /// </summary>
    public interface IIndividualTestWeight : ITestWeight, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the name of the test weight. The name is unique and provided by the user.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the test weight's <see cref="WeightClass"/>.
        /// </summary>
        WeightClass WeightClass { get; set; }

        /// <summary>
        /// Gets or sets the test weight's unique id as specified by PTB (mandatory for a calibrated test weight).
        /// </summary>
        string WeightId { get; set; }

        /// <summary>
        /// Gets or sets the test weight set's unique id as specified by PTB (mandatory for a weight belonging to a test weight set).
        /// </summary>
        string WeightSetId { get; set; }

        /// <summary>
        /// Gets or sets the test weight's nominal weight value.
        /// </summary>
        decimal NominalWeight { get; set; }

        /// <summary>
        /// Gets or sets the test weight's nominal weight unit.
        /// </summary>
        WeightUnit NominalWeightUnit { get; set; }

        /// <summary>
        /// Gets or sets the test weight's actual weight value.
        /// </summary>
        decimal? ActualWeight { get; set; }

        /// <summary>
        /// Gets or sets the test weight's actual weight unit.
        /// </summary>
        WeightUnit? ActualWeightUnit { get; set; }

        /// <summary>
        /// Gets or sets the test weight's calibration certificate id.
        /// </summary>
        string CertificateId { get; set; }

        /// <summary>
        /// Gets or sets the date when the test weight's calibration certificate was created.
        /// </summary>
        DateTime? CertificateDate { get; set; }

        /// <summary>
        /// Gets or sets the date when the next calibration of the test weight is due.
        /// </summary>
        DateTime? NextCalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the unique id of the test weight's <see cref="PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHead"/>.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] DosingHeadUid { get; set; }

        /// <summary>
        /// Gets or sets identifier of the<see cref="PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHead"/>.
        /// </summary>
        string DosingHeadId { get; set; }

        /// <summary>
        /// Gets or sets type of the<see cref="PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead.DosingHead"/>.
        /// </summary>
        string DosingHeadType { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has been modified and needs saving.
        /// </summary>
        bool HasChanged { get; }
    }
}
