namespace PRIRONOR.DaVinci.Database.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    using Moq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.Spectra.Database;

    using Xunit;

    public sealed class DaVinciDatabaseTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-db-" + Guid.NewGuid().ToString("N"));

        private readonly TransactionService _transactions = new TransactionService();

        private readonly IFileSystem _fileSystem;

        public DaVinciDatabaseTests()
        {
            Directory.CreateDirectory(_directory);
            var file = new Mock<IFile>();
            file.Setup(f => f.Exists(It.IsAny<string>())).Returns((string p) => File.Exists(p));
            file.Setup(f => f.Delete(It.IsAny<string>())).Callback((string p) => File.Delete(p));
            file.Setup(f => f.GetFileNameWithoutExtension(It.IsAny<string>())).Returns((string p) => Path.GetFileNameWithoutExtension(p));
            var directory = new Mock<IDirectory>();
            directory.Setup(d => d.Exists(It.IsAny<string>())).Returns((string p) => Directory.Exists(p));
            var catalog = new Mock<IFileSystemCatalog>();
            catalog.Setup(c => c.HistoryDatabaseFilePath).Returns(HistoryFile);
            catalog.Setup(c => c.CurrentPersistenceDirectory).Returns(_directory);
            var fileSystem = new Mock<IFileSystem>();
            fileSystem.Setup(f => f.File).Returns(file.Object);
            fileSystem.Setup(f => f.Directory).Returns(directory.Object);
            fileSystem.Setup(f => f.Catalog).Returns(catalog.Object);
            _fileSystem = fileSystem.Object;
        }

        private string DatabaseFile { get { return Path.Combine(_directory, "DaVinci.db"); } }

        private string HistoryFile { get { return Path.Combine(_directory, "History.db"); } }

        private string TypeDataFile { get { return Path.Combine(_directory, "TypeData.db"); } }

        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }

        private DaVinciDatabase Open()
        {
            DaVinciDatabase.CheckAndMigrateDatabase(_transactions, DatabaseFile, HistoryFile, TypeDataFile, _fileSystem);
            return new DaVinciDatabase(_transactions, DatabaseFile, HistoryFile, TypeDataFile);
        }

        private VersionInfo Version(string file, string key)
        {
            return DaVinciDatabase.GetVersion(_transactions, file, key, _fileSystem);
        }

        [Fact]
        public void FreshFilesAreCreatedAndMigratedToTheCurrentVersions()
        {
            using (DaVinciDatabase database = Open())
            {
                Assert.True(DaVinciDatabase.IsNew);
                Assert.Equal(0, database.SettingDal.SystemSettingsEntityRepository.Count());
            }

            Assert.Equal("2.0.501.0", Version(DatabaseFile, "DaVinci.Common").VersionNumber);
            Assert.Equal("2.0.302.0", Version(HistoryFile, "DaVinci.History").VersionNumber);
            Assert.Equal("0.3.0.0", Version(TypeDataFile, "DaVinci.TypeData").VersionNumber);
        }

        [Fact]
        public void SettingWrittenThroughTheSettingDalIsReadBackAfterReopening()
        {
            using (DaVinciDatabase database = Open())
            {
                database.SettingDal.SystemSettingsEntityRepository.Save(
                    new SystemSettingsEntity { CreatedAt = DateTime.UtcNow, Key = "Balance.Name", Value = "Lab 4" });
            }

            using (DaVinciDatabase database = Open())
            {
                Assert.False(DaVinciDatabase.IsNew);
                SystemSettingsEntity setting = database.SettingDal.SystemSettingsEntityRepository.SelectByKey("Balance.Name").Single();
                Assert.Equal("Lab 4", setting.Value);
                Assert.False(setting.IsNew);
            }
        }

        [Fact]
        public void MethodStoredThroughTheMethodDalIsLoadedAndDeletedWithItsTasks()
        {
            using (DaVinciDatabase database = Open())
            {
                var method = new MethodEntity { MethodName = "Density", CreatedAt = DateTime.UtcNow, LastEditedAt = DateTime.UtcNow, MethodGroup = 3 };
                database.MethodDal.MethodEntityRepository.Save(method);

                MethodEntity loaded = database.MethodDal.MethodEntityRepository.SelectByEntityId(method.EntityId).Single();
                Assert.Equal("Density", loaded.MethodName);
                Assert.Equal(3, loaded.MethodGroup);

                var task = new TaskEntity { MethodId = method.EntityId.Value, CreatedAt = DateTime.UtcNow };
                database.MethodDal.TaskEntityRepository.Save(task);
                database.MethodDal.ItemEntityRepository.Save(new ItemEntity { TaskId = task.EntityId.Value, CreatedAt = DateTime.UtcNow });

                database.MethodDal.DeleteMethodWithTasksById(method.EntityId.Value);
                Assert.Empty(database.MethodDal.MethodEntityRepository.SelectByEntityId(method.EntityId));
                Assert.Equal(0, database.MethodDal.TaskEntityRepository.Count());
                Assert.Equal(0, database.MethodDal.ItemEntityRepository.Count());
            }
        }

        [Fact]
        public void HistoryRecordLandsInTheAttachedHistoryFileAndIsQueried()
        {
            using (DaVinciDatabase database = Open())
            {
                database.ServiceDal.ServiceHistoryRepository.Save(new ServiceHistory { CreatedAt = DateTime.UtcNow, LastServiceDate = new DateTime(2026, 5, 1), UserName = "Service A" });
                database.ServiceDal.ServiceHistoryRepository.Save(new ServiceHistory { CreatedAt = DateTime.UtcNow, LastServiceDate = new DateTime(2026, 11, 1), UserName = "Service B" });

                Assert.Equal("Service B", database.ServiceDal.ServiceHistoryRepository.SelectNewestEntries(1).Single().UserName);
                Assert.Equal("Service A", database.ServiceDal.ServiceHistoryRepository.SelectRangeByLastServiceDate(new DateTime(2026, 1, 1), new DateTime(2026, 6, 1)).Single().UserName);
            }

            using (var history = SQLiteDatabase.CreateInstance(_transactions, SQLiteDatabase.BuildConnectionString(HistoryFile)))
            {
                history.Open();
                Assert.Equal(2L, Convert.ToInt64(history.ExecuteScalar("SELECT COUNT(*) FROM \"ServiceHistory\"")));
                history.Close();
            }
        }

        [Fact]
        public void RoutineTestHistoryUserNamesAreListedWhenOneRowHasNoUserName()
        {
            using (DaVinciDatabase database = Open())
            {
                database.QualityManagementDal.RoutineTestHistoryRepository.Save(new RoutineTestHistory { UserName = "Operator" });
                database.QualityManagementDal.RoutineTestHistoryRepository.Save(new RoutineTestHistory());

                var userNames = database.QualityManagementDal.RoutineTestHistoryRepository.SelectUserNames();

                Assert.Equal(2, userNames.Count);
                Assert.Contains("Operator", userNames);
            }
        }

        [Fact]
        public void FactoryPurgeEmptiesTheHistoryButKeepsServiceAndSoftwareHistory()
        {
            using (DaVinciDatabase database = Open())
            {
                database.QualityManagementDal.AdjustmentHistoryRepository.Save(new AdjustmentHistory());
                database.ServiceDal.ServiceHistoryRepository.Save(new ServiceHistory { CreatedAt = DateTime.UtcNow });
                database.SettingDal.SoftwareHistoryRepository.Save(new SoftwareHistory { CreatedAt = DateTime.UtcNow, Name = "Firmware" });

                database.SettingDal.PurgeHistoryExceptServiceAndSoftwareHistory();

                Assert.Equal(0, database.QualityManagementDal.AdjustmentHistoryRepository.Count());
                Assert.Equal(1, database.ServiceDal.ServiceHistoryRepository.Count());
                Assert.Equal(1, database.SettingDal.SoftwareHistoryRepository.Count());
            }
        }

        [Fact]
        public void EveryRepositoryOfEveryDalWritesAndReadsItsTable()
        {
            using (DaVinciDatabase database = Open())
            {
                foreach (PropertyInfo dal in typeof(DaVinciDatabase).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.Name.EndsWith("Dal")))
                {
                    object dalInstance = dal.GetValue(database, null);
                    foreach (PropertyInfo repository in dalInstance.GetType().GetProperties())
                    {
                        Type entity = repository.PropertyType.GetInterfaces().Concat(new[] { repository.PropertyType })
                            .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRepository<>))
                            .Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
                        if (entity == null)
                        {
                            continue;
                        }

                        object instance = repository.GetValue(dalInstance, null);
                        object item = Activator.CreateInstance(entity);
                        typeof(DaVinciDatabaseTests).GetMethod("SaveAndCount", BindingFlags.NonPublic | BindingFlags.Static)
                            .MakeGenericMethod(entity).Invoke(null, new[] { (object)instance, item });
                    }
                }
            }
        }

        private static void SaveAndCount<T>(IRepository<T> repository, T item)
        {
            repository.Save(item);
            Assert.Equal(1, repository.Count());
            Assert.Single(repository.ToList());
        }

        [Fact]
        public void ClonedEntityIsNewAndCarriesEveryOtherColumn()
        {
            // The settings and test weight importers save clones of the import file's records.
            foreach (Type entity in new[] { typeof(SystemSettingsEntity), typeof(TestWeightEntity) })
            {
                object source = Activator.CreateInstance(entity);
                PropertyInfo[] columns = entity.GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null).ToArray();
                foreach (PropertyInfo column in columns)
                {
                    Type type = Nullable.GetUnderlyingType(column.PropertyType) ?? column.PropertyType;
                    column.SetValue(source, type == typeof(string) ? "x" : type == typeof(Guid) ? Guid.NewGuid()
                        : type == typeof(DateTime) ? new DateTime(2020, 1, 2) : Convert.ChangeType(7, type), null);
                }
                entity.GetProperty("EntityId").SetValue(source, (long?)5, null);

                object clone = ((ICloneable)source).Clone();

                Assert.Null(entity.GetProperty("EntityId").GetValue(clone, null));
                Assert.All(columns, c => Assert.Equal(c.GetValue(source, null), c.GetValue(clone, null)));
            }
        }

        [Fact]
        public void FileWithoutVersionTableIsRecreated()
        {
            File.WriteAllText(DatabaseFile, "not a database");

            using (Open())
            {
                Assert.True(DaVinciDatabase.IsNew);
            }

            Assert.Equal("2.0.501.0", Version(DatabaseFile, "DaVinci.Common").VersionNumber);
        }

        [Theory]
        [InlineData("DaVinci.db")]
        [InlineData("TypeData.db")]
        public void FileLockedByAnotherConnectionAtTheCheckIsNotRecreated(string name)
        {
            Open().Dispose();
            string connectionString = "Data Source=" + Path.Combine(_directory, name);
            using (var other = new System.Data.SQLite.SQLiteConnection(connectionString))
            {
                other.Open();
                using (var command = other.CreateCommand())
                {
                    command.CommandText = "CREATE TABLE Kept (Id INTEGER); BEGIN EXCLUSIVE";
                    command.ExecuteNonQuery();
                }

                Assert.ThrowsAny<Exception>(() => Open());
            }

            using (var other = new System.Data.SQLite.SQLiteConnection(connectionString))
            {
                other.Open();
                using (var command = other.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE name = 'Kept'";
                    Assert.Equal(1L, Convert.ToInt64(command.ExecuteScalar()));
                }
            }
        }
    }
}
