using PRIRONOR.Spectra.Database;

using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Database
{
    public interface ICalibrationEntityRepository : PRIRONOR.Spectra.Database.IRepository<CalibrationEntity> {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CalibrationEntity> SelectByEntityId(System.Nullable<long> EntityId);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Collections.Generic.ICollection<CalibrationEntity> SelectByEntityId(System.Nullable<long> EntityId, int count);
 

        /// <returns>The number of records affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        int DeleteByEntityId(long EntityId);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        System.Nullable<long> Create(System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> Type, string CertificateId, string Description, System.Nullable<System.DateTime> CalibrationDate, System.Nullable<System.DateTime> NextCalibration, System.Nullable<decimal> Offset, System.Nullable<decimal> Slope, System.Nullable<int> EnvironmentMode, System.Nullable<int> WeighingMode, System.Nullable<int> ValueReleaseMode, System.Nullable<int> Readability, System.Nullable<bool> ZeroDriftCompensation, System.Nullable<int> Validity);
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        void Create(System.Nullable<long> EntityId, System.Nullable<long> SortOrder, System.Nullable<System.DateTime> CreatedAt, System.Nullable<int> Type, string CertificateId, string Description, System.Nullable<System.DateTime> CalibrationDate, System.Nullable<System.DateTime> NextCalibration, System.Nullable<decimal> Offset, System.Nullable<decimal> Slope, System.Nullable<int> EnvironmentMode, System.Nullable<int> WeighingMode, System.Nullable<int> ValueReleaseMode, System.Nullable<int> Readability, System.Nullable<bool> ZeroDriftCompensation, System.Nullable<int> Validity);
    }
}
