/*
 * Builds combined and individual test weight objects and gives each the same permission, locking,
 * clock and data access services that the factory received. Combined weights also receive the
 * factory itself. The input decides which constructor runs: nothing, a stored entity, a history
 * record, or external and modification ids. A combined weight built from history, or built with
 * external ids, is a TransientCombinedTestWeight. A static variant gets its services from the
 * default service locator instead of from the injected fields.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    internal class TestWeightFactory : ITestWeightFactory
    {
        private readonly IPermissionService _permissionService;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly IQualityManagementDal _qualityManagementDal;

        public TestWeightFactory(IPermissionService permissionService, ILockTransactionScopeFactory lockTransactionScopeFactory, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal)
        {
            // ThrowIfNull checks each argument and returns it for assignment. This lets every
            // Create method pass the fields on without checking them again.
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            _qualityManagementDal = qualityManagementDal.ThrowIfNull("qualityManagementDal");
        }

        public ICombinedTestWeight CreateCombinedTestWeight()
        {
            return new CombinedTestWeight(this, _permissionService, _lockTransactionScopeFactory, _dateTimeAccess, _qualityManagementDal);
        }

        /// <summary>
        /// The related individual weights are passed to the constructor together with the entity.
        /// How that constructor uses them is not shown here.
        /// </summary>
        public ICombinedTestWeight CreateCombinedTestWeight(CombinedTestWeightEntity entity, IEnumerable<IIndividualTestWeight> relatedIndividualTestWeights)
        {
            return new CombinedTestWeight(this, _permissionService, _lockTransactionScopeFactory, _dateTimeAccess, _qualityManagementDal, entity, relatedIndividualTestWeights);
        }

        /// <summary>
        /// History for a combined weight produces TransientCombinedTestWeight. History for an
        /// individual weight uses the regular IndividualTestWeight class instead.
        /// </summary>
        public ICombinedTestWeight CreateCombinedTestWeightFromHistory(TestWeightHistory entity)
        {
            return new TransientCombinedTestWeight(this, _permissionService, _lockTransactionScopeFactory, _dateTimeAccess, _qualityManagementDal, entity);
        }

        public IIndividualTestWeight CreateIndividualTestWeight()
        {
            return new IndividualTestWeight(_lockTransactionScopeFactory, _permissionService, _dateTimeAccess, _qualityManagementDal);
        }

        public IIndividualTestWeight CreateIndividualTestWeight(TestWeightEntity entity)
        {
            return new IndividualTestWeight(_lockTransactionScopeFactory, _permissionService, _dateTimeAccess, _qualityManagementDal, entity);
        }

        /// <summary>
        /// This uses the same class as the entity overload. The TestWeightHistory argument type
        /// selects a different constructor overload.
        /// </summary>
        public IIndividualTestWeight CreateIndividualTestWeightFromHistory(TestWeightHistory entity)
        {
            return new IndividualTestWeight(_lockTransactionScopeFactory, _permissionService, _dateTimeAccess, _qualityManagementDal, entity);
        }

        public IIndividualTestWeight CreateTransientIndividualTestWeight(Guid externalId, Guid modificationId)
        {
            // The object initializer sets IsTransient, ExternalId and ModificationId only after
            // the constructor has finished. The constructor itself therefore sees these properties
            // unset.
            var testWeight = new IndividualTestWeight(_lockTransactionScopeFactory, _permissionService, _dateTimeAccess, _qualityManagementDal)
                             {IsTransient = true, ExternalId = externalId, ModificationId = modificationId};

            return testWeight;
        }

        /// <summary>
        /// This method needs no factory instance. All four services are resolved from
        /// ServiceLocator.Default on each call, so they can differ from the fields an injected
        /// factory holds.
        /// </summary>
        public static IIndividualTestWeight CreateIndividualTransientTestWeight(Guid externalId, Guid modificationId)
        {
            var testWeight = new IndividualTestWeight(ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>(), ServiceLocator.Default.GetInstance<IPermissionService>(), ServiceLocator.Default.GetInstance<IDateTimeAccess>(), ServiceLocator.Default.GetInstance<IQualityManagementDal>())
                             {IsTransient = true, ExternalId = externalId, ModificationId = modificationId};

            return testWeight;
        }

        public ICombinedTestWeight CreateTransientCombinedTestWeight(Guid externalId, Guid modificationId, string weightId, Weight nominalWeight, Weight actualWeight)
        {
            // The weight id and the nominal and actual weights go to the constructor. The
            // transient flag and both ids are assigned afterwards by the initializer.
            var testWeight = new TransientCombinedTestWeight(this, _permissionService, _lockTransactionScopeFactory, _dateTimeAccess, _qualityManagementDal, weightId, nominalWeight, actualWeight) {IsTransient = true, ExternalId = externalId, ModificationId = modificationId};

            return testWeight;
        }
    }
}
