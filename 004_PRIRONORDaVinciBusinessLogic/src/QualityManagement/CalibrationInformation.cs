using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// The calibration of a tolerance profile: its type, dates, certificate, coefficients and the weighing settings it was made with.
    /// </summary>
    public class CalibrationInformation : DatabaseObject<CalibrationInformation, CalibrationEntity>, ICalibrationInformation
    {
        internal CalibrationInformation(CalibrationEntity entity)
            : base(entity.ThrowIfNull("entity"))
        {
        }

        /// <summary>
        /// A new, unstored calibration with the default weighing settings of the load cell.
        /// </summary>
        public static ICalibrationInformation CreateNewCalibrationInformation()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var entity = new CalibrationEntity
            {
                Type = (int)CalibrationType.Undefined,
                EnvironmentMode = (int)loadcellSettings.DefaultEnvironmentMode,
                WeighingMode = (int)loadcellSettings.DefaultWeighingMode,
                ValueReleaseMode = (int)loadcellSettings.DefaultValueReleaseMode,
                Readability = (int)default(Readability),
                ZeroDriftCompensation = loadcellSettings.AutomaticZeroDriftDefault
            };

            return new CalibrationInformation(entity);
        }

        public long CalibrationId
        {
            get { return Entity.EntityId.GetValueOrDefault(); }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                if (value != Entity.SortOrder)
                {
                    Entity.SortOrder = value;
                    OnPropertyChanged("SortOrder");
                }
            }
        }

        /// <summary>
        /// A calibration is in force once it has a type and a calibration date.
        /// </summary>
        public bool IsCalibrated
        {
            get { return CalibrationType != CalibrationType.None && CalibrationType != CalibrationType.Undefined && CalibrationDate.HasValue; }
        }

        /// <summary>
        /// A calibration whose next calibration date has passed is no longer valid.
        /// </summary>
        public bool IsInvalid
        {
            get { return NextCalibration.HasValue && NextCalibration.Value < DateTime.Now; }
        }

        public CalibrationType CalibrationType
        {
            get { return (CalibrationType)Entity.Type; }
            set { SetValue("CalibrationType", (CalibrationType)Entity.Type, value, v => Entity.Type = (int)v); }
        }

        public CalibrationValidity? Validity
        {
            get { return (CalibrationValidity?)Entity.Validity; }
            set { SetValue("Validity", (CalibrationValidity?)Entity.Validity, value, v => Entity.Validity = (int?)v); }
        }

        public string CertificateId
        {
            get { return Entity.CertificateId; }
            set { SetValue("CertificateId", Entity.CertificateId, value, v => Entity.CertificateId = v); }
        }

        public string Description
        {
            get { return Entity.Description; }
            set { SetValue("Description", Entity.Description, value, v => Entity.Description = v); }
        }

        public DateTime? CalibrationDate
        {
            get { return Entity.CalibrationDate; }
            set { SetValue("CalibrationDate", Entity.CalibrationDate, value, v => Entity.CalibrationDate = v); }
        }

        public DateTime? NextCalibration
        {
            get { return Entity.NextCalibration; }
            set { SetValue("NextCalibration", Entity.NextCalibration, value, v => Entity.NextCalibration = v); }
        }

        public decimal? Offset
        {
            get { return Entity.Offset; }
            set { SetValue("Offset", Entity.Offset, value, v => Entity.Offset = v); }
        }

        public decimal? Slope
        {
            get { return Entity.Slope; }
            set { SetValue("Slope", Entity.Slope, value, v => Entity.Slope = v); }
        }

        public EnvironmentMode EnvironmentMode
        {
            get { return (EnvironmentMode)Entity.EnvironmentMode; }
            set { SetValue("EnvironmentMode", (EnvironmentMode)Entity.EnvironmentMode, value, v => Entity.EnvironmentMode = (int)v); }
        }

        public WeighingMode WeighingMode
        {
            get { return (WeighingMode)Entity.WeighingMode; }
            set { SetValue("WeighingMode", (WeighingMode)Entity.WeighingMode, value, v => Entity.WeighingMode = (int)v); }
        }

        public ValueReleaseMode ValueReleaseMode
        {
            get { return (ValueReleaseMode)Entity.ValueReleaseMode; }
            set { SetValue("ValueReleaseMode", (ValueReleaseMode)Entity.ValueReleaseMode, value, v => Entity.ValueReleaseMode = (int)v); }
        }

        public Readability Readability
        {
            get { return (Readability)Entity.Readability; }
            set { SetValue("Readability", (Readability)Entity.Readability, value, v => Entity.Readability = (int)v); }
        }

        public bool AutomaticZeroDriftCompensation
        {
            get { return Entity.ZeroDriftCompensation; }
            set { SetValue("AutomaticZeroDriftCompensation", Entity.ZeroDriftCompensation, value, v => Entity.ZeroDriftCompensation = v); }
        }

        /// <summary>
        /// Calibrations are recorded in the audit trail of their tolerance profile.
        /// </summary>
        public override bool IsAuditTrailEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Returns to the values last stored.
        /// </summary>
        void ICalibrationInformation.Reset()
        {
            Reset();
        }

        protected internal override void Reset()
        {
            if (IsNew)
            {
                return;
            }

            var stored = ServiceLocator.Default.GetInstance<IQualityManagementDal>().CalibrationRepository.SelectByEntityId(Entity.EntityId).FirstOrDefault();
            if (stored != null)
            {
                Reset(stored);
            }
        }

        private void SetValue<T>(string propertyName, T oldValue, T newValue, Action<T> setValue)
        {
            if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
            {
                setValue(newValue);
                RegisterChange(propertyName, oldValue, newValue);
            }
        }
    }
}
