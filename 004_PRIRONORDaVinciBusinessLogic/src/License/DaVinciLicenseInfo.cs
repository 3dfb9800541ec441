namespace PRIRONOR.DaVinci.BusinessLogic.License
{
    using System;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

    /// <summary>
    /// Provides access to the license concerning DaVinci.
    /// </summary>
    public static class DaVinciLicenseInfo
    {
        /// <summary>
        /// TenantId of DaVinci.
        /// </summary>
        private const int DaVinciTenantId = 12;

        /// <summary>
        /// Software Option Id of the SQC software option.
        /// </summary>
        private const int SqcSoftwareOption = 1;

        /// <summary>
        /// License DataRecord for SQC.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly LicenseInfoRecord Sqc = new LicenseInfoRecord(
                                              DaVinciTenantId,
                                              SqcSoftwareOption,
                                              1,
                                              1);

        /// <summary>
        /// Get the license state of the given <see cref="MethodType"/>.
        /// </summary>
        /// <param name="methodType">Type of the method to check.</param>
        /// <param name="licenseCheck">Reference to license check.</param>
        /// <returns>State of the license for the this kind of method.</returns>
        public static MethodLicenseState GetLicenseStateOfMethodType(this MethodType methodType, ILicenseCheck licenseCheck)
        {
            // Only the SQC method needs a license. Every other method type reports that no license
            // is required and does not query the license check.
            if (methodType == MethodType.Sqc)
            {
                if (!licenseCheck.IsLicensed(Sqc))
                {
                    return MethodLicenseState.NotLicensed;
                }

                return MethodLicenseState.Licensed;
            }

            return MethodLicenseState.LicenseNotRequired;
        }
    }
}
