/*
 * Applies tolerance profile write requests from LabX to the balance's tolerance profile service,
 * matching LabX records to balance profiles by their external id. Each request is validated first.
 * The work then runs through WrapWithTransactionScope, which holds a lock transaction scope and a
 * LabX audit trail user scope, and turns framework exceptions into instrument exceptions. Sync
 * deletes obsolete profiles before creating or updating the ones sent. Each create or update
 * copies LabX fields through SetToleranceProfileProperties, whose rule checks throw
 * InvalidOperationException that the caller turns into UpdateObjectOperationException.
 * SetActiveToleranceProfile does not use the transaction wrapper and talks to the weighing service
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using ToleranceProfile = PRIRONOR.DaVinci.LabXContracts.Midl.ToleranceProfile;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// This class processes tolerance profiles write requests from LabX and updates the balance data accordingly.
    /// </summary>
    public class LabXDataWriteToleranceProfilesProcessor
    {
        #region Constructor

        /// <summary>
        /// The injected service is the only instance state; every lookup, creation, save and delete
        /// below goes through it.
        /// </summary>
        public LabXDataWriteToleranceProfilesProcessor(IToleranceProfileService toleranceProfileService)
        {
            _toleranceProfileService = toleranceProfileService;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Synchronizes the tolerance profiles. Synchronization means, that the profiles are added, updated and deleted on the balance in the way, that the correct profiles are available on both sides after the synchronization.
        /// </summary>
        /// <param name="request">The request.</param>
        public void SyncToleranceProfiles(SyncToleranceProfilesRequest request)
        {
            // The check runs before any transaction is opened, so one record without Id or
            // VersionId rejects the whole sync and no profile is touched.
            if (request.ToleranceProfiles.Any(item => item.Id == null || item.VersionId == null))
            {
                Log.Error("Request contains records without Id or VersionId.");
                throw new InstrumentArgumentException();
            }

            // Deletion and creation or update share one transaction scope; if either step throws,
            // Complete is never reached.
            WrapWithTransactionScope((() =>
            {
                DeleteObsoleteToleranceProfiles(request);
                CreateOrUpdateToleranceProfiles(request);
            }), "SyncToleranceProfiles");
        }

        /// <summary>
        /// Creates the or update tolerance profile. Used to add a new or update one tolerance profile.
        /// </summary>
        /// <param name="request">The request.</param>
        public void CreateOrUpdateToleranceProfile(CreateOrUpdateToleranceProfileRequest request)
        {
            if (request.ToleranceProfile.Id == null || request.ToleranceProfile.VersionId == null)
            {
                Log.Error("Id or VersionId is null.");
                throw new InstrumentArgumentException();
            }

            // Runs the same per-profile path that the sync uses for each of its records, inside
            // its own transaction scope.
            WrapWithTransactionScope((() =>
            {
                CreateOrUpdateToleranceProfile(request.ToleranceProfile);
            }), "CreateOrUpdateToleranceProfile");
        }

        /// <summary>
        /// Deletes the tolerance profile.
        /// </summary>
        /// <param name="request">The request.</param>
        public void DeleteToleranceProfile(DeleteToleranceProfileRequest request)
        {
            if (request.ToleranceProfileToDeleteId == null)
            {
                Log.Error("ToleranceProfileToDeleteId is null.");
                throw new InstrumentArgumentException();
            }

            // The LabX id is converted to a Guid and compared with each profile's ExternalId, not
            // with any internal key.
            WrapWithTransactionScope((() =>
            {
                DeleteToleranceProfile(request.ToleranceProfileToDeleteId.ToGuid());
            }), "DeleteToleranceProfile");
        }

        #endregion

        #region Private and internal methods

        /// <summary>
        /// All four ids are required before any lookup is done; the version ids are only used later
        /// when both profiles are saved.
        /// </summary>
        internal void SetDefaultToleranceProfile(SetDefaultToleranceProfileRequest parameters)
        {
            if (parameters.OldDefaultToleranceProfileId == null ||
                parameters.OldDefaultToleranceProfileVersionId == null ||
                parameters.NewDefaultToleranceProfileId == null ||
                parameters.NewDefaultToleranceProfileVersionId == null)
            {
                Log.Error("SetDefaultToleranceProfile: Invalid arguments.");
                throw new InstrumentArgumentException();
            }

            IToleranceProfile oldDefaultToleranceProfile = _toleranceProfileService.DefaultToleranceProfile;
            // The request must name the current default as the old default, otherwise it is
            // rejected before anything is written.
            if (oldDefaultToleranceProfile.ExternalId != parameters.OldDefaultToleranceProfileId.ToGuid())
            {
                Log.Error("SetDefaultToleranceProfile: Wrong id of old default tolerance profile.");
                throw new InstrumentArgumentException();
            }

            IToleranceProfile newDefaultToleranceProfile = _toleranceProfileService.ToleranceProfiles.FirstOrDefault(profile => profile.ExternalId == parameters.NewDefaultToleranceProfileId.ToGuid());
            if (newDefaultToleranceProfile == null)
            {
                Log.Error("New default tolerance profile not found.");
                throw new InstrumentArgumentException();
            }

            // Only the new profile's IsDefault flag is set here; both profiles are saved, new
            // first, each with the version id the request supplies for it.
            WrapWithTransactionScope((() =>
            {
                newDefaultToleranceProfile.IsDefault = true;

                _toleranceProfileService.AddOrUpdateToleranceProfile(newDefaultToleranceProfile, parameters.NewDefaultToleranceProfileVersionId.ToGuid());
                _toleranceProfileService.AddOrUpdateToleranceProfile(oldDefaultToleranceProfile, parameters.OldDefaultToleranceProfileVersionId.ToGuid());
            }), "SetDefaultToleranceProfile");
        }

        /// <summary>
        /// Changes the weighing service's current tolerance profile, resolved from the service
        /// locator on each call, without a transaction scope.
        /// </summary>
        internal void SetActiveToleranceProfile(SetActiveToleranceProfileRequest parameters)
        {
            if (parameters.Id == null)
            {
                Log.Error("SetActiveToleranceProfile: Invalid arguments.");
                throw new InstrumentArgumentException();
            }

            IToleranceProfile toleranceProfile = _toleranceProfileService.ToleranceProfiles.FirstOrDefault(profile => profile.ExternalId == parameters.Id.ToGuid());
            if (toleranceProfile == null)
            {
                Log.Error("SetActiveToleranceProfile: ToleranceProflie not found.");
                throw new InstrumentArgumentException();
            }

            try
            {
                var weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
                weighingService.CurrentToleranceProfile = toleranceProfile;
            }
            catch (Exception exception)
            {
                Log.Error(string.Format("SetActiveToleranceProfile '{0}': Exception has occurred.", toleranceProfile.ExternalId), exception);

                // InvalidOperationException and the two load cell refusal exceptions are reported
                // as InstrumentInvalidOperationException; any other exception is rethrown with its
                // original stack.
                if (exception is InvalidOperationException || exception is LoadcellOperationRefusedException || exception is LoadcellOperationRefusedLftException)
                    throw new InstrumentInvalidOperationException();

                throw;
            }
        }

        /// <summary>
        /// Runs the action under a lock transaction scope and an audit trail user scope labelled
        /// with the translated LabX user text. Complete is called only after the action returns.
        /// The three catch clauses also catch derived types, so ArgumentNullException, for example,
        /// becomes InstrumentArgumentException. Exceptions of other types pass through unchanged.
        /// </summary>
        private static void WrapWithTransactionScope(Action action, string actionName)
        {
            try
            {
                // The audit trail scope is disposed before the transaction scope, and both
                // disposals happen inside the try, so exceptions raised while disposing are mapped
                // as well.
                using (var transactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                using (new AuditTrailUserScope(LocalizationHelper.Translate("{LabXAuditTrailUserLabX}")))
                {
                    action.Invoke();
                    transactionScope.Complete();
                }
            }
            catch (TransactionAbortedException exception)
            {
                Log.Error(actionName + " database exception.", exception);
                throw new InstrumentInvalidOperationException();
            }
            catch (ArgumentException exception)
            {
                Log.Error(actionName + " argument exception.", exception);
                throw new InstrumentArgumentException();
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(actionName + " invalid operation.", exception);
                throw new InstrumentInvalidOperationException();
            }
        }


        private void CreateOrUpdateToleranceProfiles(SyncToleranceProfilesRequest request)
        {
            // Profiles are processed in request order, and the first one that throws stops the
            // loop, leaving the rest unprocessed.
            foreach (ToleranceProfile profile in request.ToleranceProfiles)
            {
                CreateOrUpdateToleranceProfile(profile);
            }
        }

        private void CreateOrUpdateToleranceProfile(ToleranceProfile labXToleranceProfile)
        {
            // The Id was checked for null by the public caller, so ToGuid is applied here without
            // a further check.
            Guid profileId = labXToleranceProfile.Id.ToGuid();

            try
            {
                // An unknown external id gets a fresh profile from the service. A matching
                // ModificationId and VersionId means the balance already holds this version, so
                // the call returns without writing.
                var toleranceProfile = GetToleranceProfile(profileId) ?? _toleranceProfileService.CreateToleranceProfile();
                if (toleranceProfile.ModificationId == labXToleranceProfile.VersionId.ToGuid())
                    return;

                SetToleranceProfileProperties(toleranceProfile, labXToleranceProfile);

                // New profiles are saved without a version id, because
                // SetToleranceProfileProperties has already copied the VersionId into
                // ModificationId.
                if (toleranceProfile.IsNew)
                {
                    _toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile);
                }
                else
                {
                    // An existing profile that is externally modified and has changed read-only
                    // properties is reset and the request fails, so that profile is never saved
                    // with those changes.
                    if (toleranceProfile.HasChangedReadOnlyProperties && toleranceProfile.IsExternalModified)
                    {
                        toleranceProfile.Reset();
                        Log.Error(StringHelper.Format("CreateOrUpdateToleranceProfile failed for id = '{0}'. The tolerance profile is locked.", profileId));
                        throw new InstrumentInvalidOperationException();
                    }

                    _toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile, labXToleranceProfile.VersionId.ToGuid());
                }
            }
            catch (ArgumentException exception)
            {
                Log.Error(StringHelper.Format("CreateOrUpdateToleranceProfile failed for id = '{0}'.", profileId), exception);
                throw new UpdateObjectOperationException();
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(StringHelper.Format("CreateOrUpdateToleranceProfile failed for id = '{0}'.", profileId), exception);
                throw new UpdateObjectOperationException();
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void SetToleranceProfileProperties(IToleranceProfile toleranceProfile, ToleranceProfile labXToleranceProfile)
        {
            // Identity, version and name are written before any rule is checked, so a later throw
            // leaves these values on the in-memory object; the caller then skips saving it.
            toleranceProfile.ExternalId = labXToleranceProfile.Id.ToGuid();
            toleranceProfile.ModificationId = labXToleranceProfile.VersionId.ToGuid();
            toleranceProfile.Name = labXToleranceProfile.Name;

            var allowedWeightUnits = labXToleranceProfile.AllowedUnits.Select(massUnit => LabXValueConverter.ToWeightUnit(massUnit)).ToArray();

            // Rejects the change when any method or historized method uses a unit that the new
            // allowed-units list drops.
            if (MethodsValidation.GetNamesOfIncompatibleMethods(toleranceProfile, allowedWeightUnits).Any())
            {
                Log.Error(StringHelper.Format("SetToleranceProfileProperties failed for id = '{0}'. There are methods or historized methods using changed units.", toleranceProfile.ExternalId));
                throw new InvalidOperationException("Units used in methods.");
            }

            // At least one allowed unit must be neither custom unit. A list of only CustomUnit_1
            // and CustomUnit_2 counts zero and fails, and so does an empty list. Adding any other
            // unit gives a count of one and passes.
            if (allowedWeightUnits.Count(u => u != WeightUnit.CustomUnit_1 && u != WeightUnit.CustomUnit_2) == 0)
            {
                Log.Error(StringHelper.Format("SetToleranceProfileProperties failed for id = '{0}'. There must be at leas one non custom unit.", toleranceProfile.ExternalId));
                throw new InvalidOperationException("No non custom unit in profile.");
            }

            toleranceProfile.SetLoadcellAllowedUnits(allowedWeightUnits);

            // Compares the LabX weighing settings with the profile's current WeighingSettings,
            // converted to LabX values; any single difference in the five fields makes this true.
            bool changedReadonlyProperties = (labXToleranceProfile.WeighingSetting.WeighingMode != LabXValueConverter.ToWeighingMode(toleranceProfile.WeighingSettings.WeighingMode)
                || labXToleranceProfile.WeighingSetting.Environment != LabXValueConverter.ToWeighingEnvironment(toleranceProfile.WeighingSettings.EnvironmentMode)
                || labXToleranceProfile.WeighingSetting.ValueRelease != LabXValueConverter.ToValueRelease(toleranceProfile.WeighingSettings.ValueReleaseMode)
                || labXToleranceProfile.WeighingSetting.AutomaticZeroDriftCompensation != toleranceProfile.WeighingSettings.AutomaticZeroDriftCompensation
                || labXToleranceProfile.WeighingSetting.ReadabilitySetting != LabXValueConverter.ToReadabilitySetting(toleranceProfile.WeighingSettings.Readability));

            // Weighing settings are copied when they differ or when the profile is not externally
            // modified; an externally modified profile with equal settings keeps its own Profile
            // values.
            if (changedReadonlyProperties || !toleranceProfile.IsExternalModified)
            {
                toleranceProfile.ProfileWeighingMode = LabXValueConverter.ToWeighingMode(labXToleranceProfile.WeighingSetting.WeighingMode);
                toleranceProfile.ProfileEnvironmentMode = LabXValueConverter.ToEnvironmentMode(labXToleranceProfile.WeighingSetting.Environment);
                toleranceProfile.ProfileValueReleaseMode = LabXValueConverter.ToValueRelease(labXToleranceProfile.WeighingSetting.ValueRelease);
                toleranceProfile.ProfileAutomaticZeroDriftCompensation = labXToleranceProfile.WeighingSetting.AutomaticZeroDriftCompensation;

                // Readability is only written when it differs from ProfileReadability, so an
                // unchanged readability skips the method lookup.
                if (toleranceProfile.ProfileReadability != LabXValueConverter.ToReadabilitySetting(labXToleranceProfile.WeighingSetting.ReadabilitySetting))
                {
                    bool readabilityFixed;
                    // The method list is read under the service lock. A readability change is
                    // refused if any method with LftStartup uses this profile.
                    using (new LockScope(ServiceLock.Instance))
                    {
                        IEnumerable<IWeighingMethod> allMethods = ServiceLocator.Default.GetInstance<IWeighingMethodService>().Methods;
                        readabilityFixed = allMethods.Any(m => m.LftStartup && m.ToleranceProfile == toleranceProfile);
                    }

                    if (readabilityFixed)
                        throw new InvalidOperationException("The readability cannot be changed");
                    toleranceProfile.ProfileReadability = LabXValueConverter.ToReadabilitySetting(labXToleranceProfile.WeighingSetting.ReadabilitySetting);
                }
            }

            // A missing certificate leaves the existing Calibration as it is. A certificate number
            // that matches no known calibration fails the whole update.
            if (labXToleranceProfile.Certificate != null)
            {
                var certificate = _toleranceProfileService.Calibrations.FirstOrDefault(cal => cal.CertificateId.Equals(labXToleranceProfile.Certificate.CertificateNumber));
                if (certificate == null)
                {
                    Log.Error(StringHelper.Format(
                        "SetToleranceProfileProperties referenced calibration information (certificate id = '{1}') not found for tolerance profile with id = '{0}'.",
                        labXToleranceProfile.Id, labXToleranceProfile.Certificate.CertificateNumber));
                    throw new InvalidOperationException("Calibration information not found.");
                }

                toleranceProfile.Calibration = certificate;
            }

            // Colors other than None and Green need indicator text, and an empty string counts as
            // missing. Green with empty text passes, while any other non-None color with null text
            // fails.
            if (labXToleranceProfile.IndicatorColor != ToleranceProfileIndicatorColor.None && labXToleranceProfile.IndicatorColor != ToleranceProfileIndicatorColor.Green && string.IsNullOrEmpty(labXToleranceProfile.IndicatorText))
            {
                Log.Error(StringHelper.Format("SetToleranceProfileProperties failed for id = '{0}'. There is a screen mark text missing for the specified screen mark.", toleranceProfile.ExternalId));
                throw new InvalidOperationException("Screen mark text needs to be specified if a screen mark is used.");
            }

            toleranceProfile.IndicatorColor = LabXValueConverter.ToIndicatorColor(labXToleranceProfile.IndicatorColor);
            toleranceProfile.IndicatorText = labXToleranceProfile.IndicatorText;
        }

        private void DeleteObsoleteToleranceProfiles(SyncToleranceProfilesRequest request)
        {
            // The external id list is lazy and is only evaluated when Except enumerates it.
            var externalIds = request.ToleranceProfiles.Select(item => item.Id.ToGuid());
            // Only profiles that are not externally modified can be deleted. ToList takes a
            // snapshot of their ids, so the service's collection is not enumerated while profiles
            // are removed from it.
            var profilesToDelete = _toleranceProfileService.ToleranceProfiles.Where(item => !item.IsExternalModified).Select(item => item.ExternalId).ToList();
            // Except also removes duplicates. For example, if the balance holds A and B, which are
            // not externally modified, and C, which is, a request holding only A deletes B and
            // keeps C.
            foreach (Guid id in profilesToDelete.Except(externalIds))
            {
                DeleteToleranceProfile(id);
            }
        }

        private void DeleteToleranceProfile(Guid deleteId)
        {
            // An id with no matching profile throws DeleteObjectOperationException instead of
            // being ignored, both for a direct delete request and during a sync.
            var toleranceProfile = GetToleranceProfile(deleteId);
            if (toleranceProfile == null)
            {
                Log.ErrorFormat("ToleranceProfile with id = {0} not found.", deleteId);
                throw new DeleteObjectOperationException();
            }

            try
            {
                _toleranceProfileService.DeleteToleranceProfile(toleranceProfile);
            }
            catch (InvalidOperationException exception)
            {
                // An InvalidOperationException raised by the service during deletion is logged and
                // reported as DeleteObjectOperationException; other exceptions pass through.
                Log.Error(StringHelper.Format("DeleteToleranceProfile({0}) failed.", deleteId), exception);
                throw new DeleteObjectOperationException();
            }
        }

        private IToleranceProfile GetToleranceProfile(Guid externalId)
        {
            // Returns the first profile whose ExternalId matches, or null when none does; callers
            // use null to mean create or not found.
            return _toleranceProfileService.ToleranceProfiles.FirstOrDefault(item => item.ExternalId == externalId);
        }

        #endregion

        #region variables

        private readonly IToleranceProfileService _toleranceProfileService;
        /// <summary>
        /// The logger is static, so every instance of this class writes through it.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(LabXDataWriteToleranceProfilesProcessor));

        #endregion
    }
}
