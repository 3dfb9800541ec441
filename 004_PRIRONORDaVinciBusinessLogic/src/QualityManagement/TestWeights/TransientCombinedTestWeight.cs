/*
 * Stores a combined test weight's weight ID, nominal weight and actual weight in readonly fields
 * when it is built, and the property overrides return those fixed values. One constructor takes
 * the ID and Weight values directly, and the other copies them from a history entity. All other
 * data goes to the base class constructors.
 */
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// A combined test weight whose weight ID, nominal weight and actual weight are fixed when it is created.
    /// </summary>
    internal class TransientCombinedTestWeight : CombinedTestWeight
    {
        private readonly string _weightId;
        private readonly decimal _nominalWeight;
        private readonly WeightUnit _nominalWeightUnit;
        private readonly decimal? _actualWeight;
        private readonly WeightUnit? _actualWeightUnit;

        /// <summary>
        /// nominalWeight must not be null, since its Value and Unit are read directly. actualWeight
        /// may be null, and then both actual fields stay null.
        /// </summary>
        public TransientCombinedTestWeight(ITestWeightFactory testWeightFactory, IPermissionService permissionService, ILockTransactionScopeFactory lockTransactionScopeFactory, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal, string weightId, Weight nominalWeight, Weight actualWeight)
            : base(testWeightFactory, permissionService, lockTransactionScopeFactory, dateTimeAccess, qualityManagementDal)
        {
            _weightId = weightId;
            _nominalWeight = nominalWeight.Value;
            _nominalWeightUnit = nominalWeight.Unit;
            if (actualWeight != null)
            {
                _actualWeight = actualWeight.Value;
                _actualWeightUnit = actualWeight.Unit;
            }
        }

        public TransientCombinedTestWeight(ITestWeightFactory testWeightFactory, IPermissionService permissionService, ILockTransactionScopeFactory lockTransactionScopeFactory, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal, TestWeightHistory historyEntity)
            : base(testWeightFactory, permissionService, lockTransactionScopeFactory, dateTimeAccess, qualityManagementDal, historyEntity)
        {
            _weightId = historyEntity.WeightId;
            _nominalWeight = historyEntity.NominalWeight;
            // The checked cast throws OverflowException instead of wrapping when the stored unit
            // code does not fit in a ushort. Only a value that fits becomes a WeightUnit.
            _nominalWeightUnit = (WeightUnit)checked((ushort) historyEntity.NominalWeightUnit);
            _actualWeight = historyEntity.ActualWeight;
            // Actual weight and unit are optional separately. The unit is converted only when
            // present, the same way as the nominal unit, and otherwise stays null.
            if (historyEntity.ActualWeightUnit != null)
            {
                _actualWeightUnit = (WeightUnit)checked((ushort) historyEntity.ActualWeightUnit.Value);
            }
        }

        /// <summary>
        /// These overrides return only the values captured at construction, so later changes cannot
        /// alter them.
        /// </summary>
        public override string WeightId
        {
            get { return _weightId; }
        }

        public override decimal NominalWeight
        {
            get { return _nominalWeight; }
        }

        public override WeightUnit NominalWeightUnit
        {
            get { return _nominalWeightUnit; }
        }

        public override decimal? ActualWeight
        {
            get { return _actualWeight; }
        }

        public override WeightUnit? ActualWeightUnit
        {
            get { return _actualWeightUnit; }
        }
    }
}
