/*
 * Copies individual and combined test weights from the import database into the running system
 * through ITestWeightService. ImportEntities builds one list in two passes. First, individual
 * weights are cloned and wrapped by the factory, and the built object is remembered under its
 * import id. Second, combined weights are built and linked to those new individual objects rather
 * than to import rows. OnPreImport and OnAfterImport clear the list, and no lock is taken here.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Imports test weights from .pss file into the currently active database.
    /// </summary>
    internal class TestWeightsImporter : SettingsImporterBase
    {
        private static ICollection<TestWeightEntity> ImportInividualTestWeightEntities { get { return ImportDatabase.QualityManagementDal.TestWeightEntityRepository.ToList(); } }
        private static ICollection<CombinedTestWeightEntity> ImportCombinedTestWeightEntities { get { return ImportDatabase.QualityManagementDal.CombinedTestWeightEntityRepository.ToList(); } }

        /// <summary>
        /// Holds the individual weights first and the combined ones after them, and is passed to
        /// ImportTestWeights in that order.
        /// </summary>
        private readonly IList<ITestWeight> _testWeightImportList = new List<ITestWeight>();

        private static ITestWeightService TestWeightService { get { return ServiceLocator.Default.GetInstance<ITestWeightService>(); } }
        private static ITestWeightFactory TestWeightFactory { get { return ServiceLocator.Default.GetInstance<ITestWeightFactory>(); } }

        /// <inheritdoc />
        protected override bool CheckAvailabilityOfEntitiesToImport()
        {
            // Either kind of weight on its own is enough for the import to run.
            return ImportInividualTestWeightEntities.Any() || ImportCombinedTestWeightEntities.Any();
        }

        /// <inheritdoc />
        protected override void OnPreImport()
        {
            Cleanup();
        }

        /// <inheritdoc />
        protected override void DeleteEntities()
        {
        }

        /// <inheritdoc />
        protected override void ImportEntities()
        {
            // The whole list is built before it reaches the service, which receives it in a single
            // call.
            CreateTestWeights();

            TestWeightService.ImportTestWeights(_testWeightImportList);
        }

        /// <inheritdoc />
        protected override void CreateAuditTrail()
        {
        }

        /// <inheritdoc />
        protected override void OnAfterImport()
        {
            Cleanup();
        }

        private void CreateTestWeights()
        {
            // Maps the import EntityId of each individual weight to the object built for it; a
            // weight with a null id is stored under 0.
            var originalIdToCloneDictoinary = new Dictionary<long, IIndividualTestWeight>();

            foreach (var individualTestWeightEntity in ImportInividualTestWeightEntities)
            {
                var clonedWeightEntity = (TestWeightEntity)individualTestWeightEntity.Clone();
                var clonedTestWeight = TestWeightFactory.CreateIndividualTestWeight(clonedWeightEntity);

                _testWeightImportList.Add(clonedTestWeight);
                // Dictionary.Add throws if two individual weights share an id, including two
                // weights that both have no id.
                originalIdToCloneDictoinary.Add(individualTestWeightEntity.EntityId.GetValueOrDefault(), clonedTestWeight);
            }

            // Individual and combined test weights are entities are generic.
            // Thus the CombinedTestWeightEntity.Items property can only hold foreign ids.
            // The relation to an individual testweight is established using the CombinedTestWeightTestWeightEntity table.
            // However SettingsImporterBase.ImportDatabase does not provide a repository that can select the CombinedTestWeightTestWeightEntity entities by combinedWeightEntityId. Thus this repository is accessed raw.
            var combinedRelations = ImportDatabase.QualityManagementDal.CombinedTestWeightEntityRelationRepository.ToList();

            // The relations are read once above and then filtered for each combined weight by
            // CombinedTestWeightId.
            foreach (var combinedTestWightEntity in ImportCombinedTestWeightEntities)
            {
                var forraignKeys = combinedRelations.Where(r => r.CombinedTestWeightId == combinedTestWightEntity.EntityId).Select(r => r.TestWeightId);
                // Every TestWeightId in a relation must belong to an imported individual weight,
                // or the indexer throws KeyNotFoundException; because this is a deferred LINQ
                // query, the lookup happens only when the sequence is enumerated.
                var itemsForCombinedWeight = forraignKeys.Select(iwid => originalIdToCloneDictoinary[iwid]);

                var clonedCombinedWeightEntity = (CombinedTestWeightEntity)combinedTestWightEntity.Clone();
                var clonedTestWeight = TestWeightFactory.CreateCombinedTestWeight(clonedCombinedWeightEntity, itemsForCombinedWeight);

                _testWeightImportList.Add(clonedTestWeight);
            }
        }

        /// <summary>
        /// Empties the list so that weights from an earlier run are not imported again.
        /// </summary>
        private void Cleanup()
        {
            _testWeightImportList.Clear();
        }
    }
}
