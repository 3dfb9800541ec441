namespace PRIRONOR.DaVinci.Database
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Globalization;
    using System;
    using PRIRONOR.Spectra.Database;
    
    #region public class ItemEntityRepository
    /// <summary>
    /// Encapsulates a table in the database called <c>ItemEntity</c>.
    /// </summary>
    public class ItemEntityRepository : IItemEntityRepository, IRepository<ItemEntity>
    {
        #region Fields (4) 

        /// <summary>
        /// The <see cref="ICommandFactory"/> instance that is injected into this repository.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;
        private static readonly string ItemName = typeof(ItemEntity).Name;
        private static readonly string TaskName = typeof(TaskEntity).Name;
        private static readonly string MethodName = typeof(MethodEntity).Name;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// __Hidden__ parameterless constructor to prevent from using it.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private ItemEntityRepository()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEntityRepository"/> class.
        /// This constructor requires an <see cref="ICommandFactory"/> instance via dependency injection (DI).
        /// </summary>
        /// <param name="commandFactory">The command factory is injected via DI.</param>
        /// <exception cref="ArgumentNullException"> thrown if the <c>commandFactory</c> is null.</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ItemEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #endregion Constructors 

        #region Methods (27) 

        // Public Methods (22) 

        #region Select

        /// <summary>
        /// Gets all items in the SQLite table <c>ItemEntity</c>.
        /// </summary>
        /// <returns>All items in the SQLite table.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> ToList()
        {            
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"ItemEntity\"";

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Gets all items in the SQLite table <c>ItemEntity</c>.
        /// </summary>
        /// <returns>All items in the SQLite table.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ItemEntity[] ToArray()
        {            
            var returnedItems = ToList();

            return returnedItems.ToArray();
        }

        /// <summary>
        /// Gets at most the specified number of items in the SQLite table <c>ItemEntity</c>.
        /// </summary>
        /// <param name="count">An integer to determine the number of returned items.</param>
        /// <returns>All or the specified count of items in the SQLite table.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> ToList(int count)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"ItemEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Gets at most the specified number of items in the SQLite table <c>ItemEntity</c>.
        /// </summary>
        /// <param name="count">An integer to determine the number of returned items.</param>
        /// <returns>All or the specified count of items in the SQLite table.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ItemEntity[] ToArray(int count)
        {
            var returnedItems = ToList(count);

            return returnedItems.ToArray();
        }

        /// <summary>
        /// Reads items from the SQLite table <c>ItemEntity</c> into a collection or items and applies
        /// the matching filters.
        /// </summary>
        /// <param name="EntityId">The item value in the <c>EntityId</c> column to be matched.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByEntityId(long? EntityId)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (EntityId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"EntityId\" IS NULL";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Reads items from the SQLite table <c>ItemEntity</c> into a collection or items and applies
        /// the matching filters.
        /// </summary>
        /// <param name="TaskId">The item value in the <c>TaskId</c> column to be matched.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByTaskId(long? TaskId)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (TaskId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"TaskId\"=@TaskId";
                    _commandFactory.AddParameter(command, "@TaskId", DbType.String);
                    ((IDataParameter)command.Parameters["@TaskId"]).Value = TaskId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"TaskId\" IS NULL";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Reads items from the SQLite table <c>ItemEntity</c> into a collection or items and applies
        /// the matching filters.
        /// </summary>
        /// <param name="ItemTemplateId">The item value in the <c>ItemTemplateId</c> column
        /// to be matched.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByItemTemplateId(long? ItemTemplateId)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (ItemTemplateId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"ItemTemplateId\"=@ItemTemplateId";
                    _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                    ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = ItemTemplateId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"ItemTemplateId\" IS NULL";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Reads at most the specified number of items from the SQLite table <c>ItemEntity</c> into a collection
        /// or items and applies the matching filters.
        /// </summary>
        /// <param name="EntityId">The item value in the <c>EntityId</c> column to be matched.</param>
        /// <param name="count">An integer to determine the number of returned items.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByEntityId(long? EntityId, int count)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (EntityId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Reads at most the specified number of items from the SQLite table <c>ItemEntity</c> into a collection
        /// or items and applies the matching filters.
        /// </summary>
        /// <param name="TaskId">The item value in the <c>TaskId</c> column to be matched.</param>
        /// <param name="count">An integer to determine the number of returned items.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByTaskId(long? TaskId, int count)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (TaskId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"TaskId\"=@TaskId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@TaskId", DbType.String);
                    ((IDataParameter)command.Parameters["@TaskId"]).Value = TaskId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"TaskId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Reads at most the specified number of items from the SQLite table <c>ItemEntity</c> into a collection
        /// or items and applies the matching filters.
        /// </summary>
        /// <param name="ItemTemplateId">The item value in the <c>ItemTemplateId</c> column
        /// to be matched.</param>
        /// <param name="count">An integer to determine the number of returned items.</param>
        /// <returns>A <see cref="ICollection{T}"/> containing the found items.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemEntity> SelectByItemTemplateId(long? ItemTemplateId, int count)
        {
            var returnedItems = new List<ItemEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (ItemTemplateId.HasValue) {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"ItemTemplateId\"=@ItemTemplateId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                    ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = ItemTemplateId;
                }
                else {
                    command.CommandText = "SELECT * FROM \"ItemEntity\" WHERE \"ItemTemplateId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, returnedItems);
            }

            return returnedItems;
        }

        /// <summary>
        /// Executes a <see cref="IDbCommand"/> with a <see cref="IDataReader"/> and fills the provided list of items.
        /// </summary>
        /// <param name="command">A <see cref="IDbCommand"/> with the sql query.</param>
        /// <param name="returnedItems">A <see cref="List{T}"/> of <see cref="ItemEntity"/>
        /// to be filled.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<ItemEntity> returnedItems)
        {
            using (var dataReader = command.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    var item = new ItemEntity();
                    item.EntityId = Convert.ToInt64(dataReader["EntityId"]);
                    item.TaskId = Convert.ToInt64(dataReader["TaskId"]);
                    item.ItemTemplateId = Convert.ToInt64(dataReader["ItemTemplateId"]);
                    item.SortOrder = Convert.ToInt64(dataReader["SortOrder"]);
                    item.CreatedAt = (DateTime)dataReader["CreatedAt"];
                    item.ResultIdValue1 = dataReader.IsDBNull(dataReader.GetOrdinal("ResultIdValue1")) ? null : dataReader["ResultIdValue1"] as string;
                    item.ResultIdValue2 = dataReader.IsDBNull(dataReader.GetOrdinal("ResultIdValue2")) ? null : dataReader["ResultIdValue2"] as string;
                    item.ResultIdValue3 = dataReader.IsDBNull(dataReader.GetOrdinal("ResultIdValue3")) ? null : dataReader["ResultIdValue3"] as string;
                    item.Excluded = (bool)dataReader["Excluded"];
                    item.Comment = dataReader.IsDBNull(dataReader.GetOrdinal("Comment")) ? null : dataReader["Comment"] as string;
                    item.TargetWeight = dataReader.IsDBNull(dataReader.GetOrdinal("TargetWeight")) ? null : (decimal?)dataReader["TargetWeight"];
                    item.TargetWeightUnit = dataReader.IsDBNull(dataReader.GetOrdinal("TargetWeightUnit")) ? null : (int?)Convert.ToInt32(dataReader["TargetWeightUnit"]);
                    item.DisplayUnit = dataReader.IsDBNull(dataReader.GetOrdinal("DisplayUnit")) ? null : (int?)Convert.ToInt32(dataReader["DisplayUnit"]);
                    item.TargetWeightPrecision = dataReader.IsDBNull(dataReader.GetOrdinal("TargetWeightPrecision")) ? null : (int?)Convert.ToInt32(dataReader["TargetWeightPrecision"]);
                    item.LowerTolerance = dataReader.IsDBNull(dataReader.GetOrdinal("LowerTolerance")) ? null : (decimal?)dataReader["LowerTolerance"];
                    item.UpperTolerance = dataReader.IsDBNull(dataReader.GetOrdinal("UpperTolerance")) ? null : (decimal?)dataReader["UpperTolerance"];
                    item.LowerToleranceUnit = dataReader.IsDBNull(dataReader.GetOrdinal("LowerToleranceUnit")) ? null : (int?)Convert.ToInt32(dataReader["LowerToleranceUnit"]);
                    item.UpperToleranceUnit = dataReader.IsDBNull(dataReader.GetOrdinal("UpperToleranceUnit")) ? null : (int?)Convert.ToInt32(dataReader["UpperToleranceUnit"]);
                    item.LowerTolerancePrecision = dataReader.IsDBNull(dataReader.GetOrdinal("LowerTolerancePrecision")) ? null : (int?)Convert.ToInt32(dataReader["LowerTolerancePrecision"]);
                    item.UpperTolerancePrecision = dataReader.IsDBNull(dataReader.GetOrdinal("UpperTolerancePrecision")) ? null : (int?)Convert.ToInt32(dataReader["UpperTolerancePrecision"]);
                    item.Decimal1 = dataReader.IsDBNull(dataReader.GetOrdinal("Decimal1")) ? null : (decimal?)dataReader["Decimal1"];
                    item.Decimal2 = dataReader.IsDBNull(dataReader.GetOrdinal("Decimal2")) ? null : (decimal?)dataReader["Decimal2"];
                    item.Decimal3 = dataReader.IsDBNull(dataReader.GetOrdinal("Decimal3")) ? null : (decimal?)dataReader["Decimal3"];
                    item.Decimal4 = dataReader.IsDBNull(dataReader.GetOrdinal("Decimal4")) ? null : (decimal?)dataReader["Decimal4"];
                    item.Decimal5 = dataReader.IsDBNull(dataReader.GetOrdinal("Decimal5")) ? null : (decimal?)dataReader["Decimal5"];
                    item.Int1 = dataReader.IsDBNull(dataReader.GetOrdinal("Int1")) ? null : (int?)Convert.ToInt32(dataReader["Int1"]);
                    item.Int2 = dataReader.IsDBNull(dataReader.GetOrdinal("Int2")) ? null : (int?)Convert.ToInt32(dataReader["Int2"]);
                    item.Int3 = dataReader.IsDBNull(dataReader.GetOrdinal("Int3")) ? null : (int?)Convert.ToInt32(dataReader["Int3"]);
                    item.Int4 = dataReader.IsDBNull(dataReader.GetOrdinal("Int4")) ? null : (int?)Convert.ToInt32(dataReader["Int4"]);
                    item.Int5 = dataReader.IsDBNull(dataReader.GetOrdinal("Int5")) ? null : (int?)Convert.ToInt32(dataReader["Int5"]);
                    item.String1 = dataReader.IsDBNull(dataReader.GetOrdinal("String1")) ? null : dataReader["String1"] as string;
                    item.String2 = dataReader.IsDBNull(dataReader.GetOrdinal("String2")) ? null : dataReader["String2"] as string;
                    item.Int6 = dataReader.IsDBNull(dataReader.GetOrdinal("Int6")) ? null : (int?)Convert.ToInt32(dataReader["Int6"]);

                    returnedItems.Add(item);
                }
            }
        }

        #endregion Select

        #region Insert

        /// <summary>
        /// Inserts a <see cref="ItemEntity"/> item into the SQLite table <c>ItemEntity</c>.
        /// Requires values from all non-nullable columns.
        /// The item will not be completely inserted if an exception occurred.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(ItemEntity item) {
            item.EntityId = Create(item.TaskId, item.ItemTemplateId, item.SortOrder, item.CreatedAt, item.ResultIdValue1, item.ResultIdValue2, item.ResultIdValue3, item.Excluded, item.Comment, item.TargetWeight, item.TargetWeightUnit, item.DisplayUnit, item.TargetWeightPrecision, item.LowerTolerance, item.UpperTolerance, item.LowerToleranceUnit, item.UpperToleranceUnit, item.LowerTolerancePrecision, item.UpperTolerancePrecision, item.Decimal1, item.Decimal2, item.Decimal3, item.Decimal4, item.Decimal5, item.Int1, item.Int2, item.Int3, item.Int4, item.Int5, item.String1, item.String2, item.Int6);
        }

        /// <summary>
        /// Inserts a <see cref="ItemEntity"/> item into the SQLite table <c>ItemEntity</c>.
        /// Requires values from all non-nullable columns.
        /// </summary>
        /// <param name="TaskId">The item to insert.</param>
        /// <param name="ItemTemplateId">The item to insert.</param>
        /// <param name="SortOrder">The item to insert.</param>
        /// <param name="CreatedAt">The item to insert.</param>
        /// <param name="ResultIdValue1">The item to insert.</param>
        /// <param name="ResultIdValue2">The item to insert.</param>
        /// <param name="ResultIdValue3">The item to insert.</param>
        /// <param name="Excluded">The item to insert.</param>
        /// <param name="Comment">The item to insert.</param>
        /// <param name="TargetWeight">The item to insert.</param>
        /// <param name="TargetWeightUnit">The item to insert.</param>
        /// <param name="DisplayUnit">The item to insert.</param>
        /// <param name="TargetWeightPrecision">The item to insert.</param>
        /// <param name="LowerTolerance">The item to insert.</param>
        /// <param name="UpperTolerance">The item to insert.</param>
        /// <param name="LowerToleranceUnit">The item to insert.</param>
        /// <param name="UpperToleranceUnit">The item to insert.</param>
        /// <param name="LowerTolerancePrecision">The item to insert.</param>
        /// <param name="UpperTolerancePrecision">The item to insert.</param>
        /// <param name="Decimal1">The item to insert.</param>
        /// <param name="Decimal2">The item to insert.</param>
        /// <param name="Decimal3">The item to insert.</param>
        /// <param name="Decimal4">The item to insert.</param>
        /// <param name="Decimal5">The item to insert.</param>
        /// <param name="Int1">The item to insert.</param>
        /// <param name="Int2">The item to insert.</param>
        /// <param name="Int3">The item to insert.</param>
        /// <param name="Int4">The item to insert.</param>
        /// <param name="Int5">The item to insert.</param>
        /// <param name="String1">The item to insert.</param>
        /// <param name="String2">The item to insert.</param>
        /// <param name="Int6">The item to insert.</param>
        /// <returns> The ID for the created item.</returns>
        /// <exception cref="ArgumentException"> when attempting to pass a value with invalid length into a string column</exception> 
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? TaskId, long? ItemTemplateId, long? SortOrder, DateTime? CreatedAt, string ResultIdValue1, string ResultIdValue2, string ResultIdValue3, bool? Excluded, string Comment, decimal? TargetWeight, int? TargetWeightUnit, int? DisplayUnit, int? TargetWeightPrecision, decimal? LowerTolerance, decimal? UpperTolerance, int? LowerToleranceUnit, int? UpperToleranceUnit, int? LowerTolerancePrecision, int? UpperTolerancePrecision, decimal? Decimal1, decimal? Decimal2, decimal? Decimal3, decimal? Decimal4, decimal? Decimal5, int? Int1, int? Int2, int? Int3, int? Int4, int? Int5, string String1, string String2, int? Int6) {
            if (ResultIdValue1 != null && ResultIdValue1.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue1 is 32");
            }
            if (ResultIdValue2 != null && ResultIdValue2.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue2 is 32");
            }
            if (ResultIdValue3 != null && ResultIdValue3.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue3 is 32");
            }
            if (Comment != null && Comment.Length > 512) {
               throw new ArgumentException("Max length for Comment is 512");
            }
            if (String1 != null && String1.Length > 512) {
               throw new ArgumentException("Max length for String1 is 512");
            }
            if (String2 != null && String2.Length > 512) {
               throw new ArgumentException("Max length for String2 is 512");
            }

            long? lastInsertedId;

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"ItemEntity\" (\"TaskId\", \"ItemTemplateId\", \"SortOrder\", \"CreatedAt\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"Excluded\", \"Comment\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\")  VALUES (@TaskId, @ItemTemplateId, @SortOrder, @CreatedAt, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @Excluded, @Comment, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6)";
                _commandFactory.AddParameter(command, "@TaskId", DbType.String); 
                ((IDataParameter)command.Parameters["@TaskId"]).Value = TaskId.HasValue ? (object)TaskId : DBNull.Value; 
                _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String); 
                ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = ItemTemplateId.HasValue ? (object)ItemTemplateId : DBNull.Value; 
                _commandFactory.AddParameter(command, "@SortOrder", DbType.String); 
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value; 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime); 
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value; 
                _commandFactory.AddParameter(command, "@ResultIdValue1", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue1"]).Value = ResultIdValue1 == null  ? DBNull.Value : (object)ResultIdValue1; 
                _commandFactory.AddParameter(command, "@ResultIdValue2", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue2"]).Value = ResultIdValue2 == null  ? DBNull.Value : (object)ResultIdValue2; 
                _commandFactory.AddParameter(command, "@ResultIdValue3", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue3"]).Value = ResultIdValue3 == null  ? DBNull.Value : (object)ResultIdValue3; 
                _commandFactory.AddParameter(command, "@Excluded", DbType.Boolean); 
                ((IDataParameter)command.Parameters["@Excluded"]).Value = Excluded.HasValue ? (object)Excluded : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Comment", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@Comment"]).Value = Comment == null  ? DBNull.Value : (object)Comment; 
                _commandFactory.AddParameter(command, "@TargetWeight", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@TargetWeight"]).Value = TargetWeight.HasValue ? (object)TargetWeight : DBNull.Value; 
                _commandFactory.AddParameter(command, "@TargetWeightUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@TargetWeightUnit"]).Value = TargetWeightUnit.HasValue ? (object)TargetWeightUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@DisplayUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@DisplayUnit"]).Value = DisplayUnit.HasValue ? (object)DisplayUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@TargetWeightPrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@TargetWeightPrecision"]).Value = TargetWeightPrecision.HasValue ? (object)TargetWeightPrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerTolerance", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@LowerTolerance"]).Value = LowerTolerance.HasValue ? (object)LowerTolerance : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperTolerance", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@UpperTolerance"]).Value = UpperTolerance.HasValue ? (object)UpperTolerance : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerToleranceUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@LowerToleranceUnit"]).Value = LowerToleranceUnit.HasValue ? (object)LowerToleranceUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperToleranceUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@UpperToleranceUnit"]).Value = UpperToleranceUnit.HasValue ? (object)UpperToleranceUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerTolerancePrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@LowerTolerancePrecision"]).Value = LowerTolerancePrecision.HasValue ? (object)LowerTolerancePrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperTolerancePrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@UpperTolerancePrecision"]).Value = UpperTolerancePrecision.HasValue ? (object)UpperTolerancePrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal1"]).Value = Decimal1.HasValue ? (object)Decimal1 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal2"]).Value = Decimal2.HasValue ? (object)Decimal2 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal3"]).Value = Decimal3.HasValue ? (object)Decimal3 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal4", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal4"]).Value = Decimal4.HasValue ? (object)Decimal4 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal5", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal5"]).Value = Decimal5.HasValue ? (object)Decimal5 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int1", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int2", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int2"]).Value = Int2.HasValue ? (object)Int2 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int3", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int3"]).Value = Int3.HasValue ? (object)Int3 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int4", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int4"]).Value = Int4.HasValue ? (object)Int4 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int5", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int5"]).Value = Int5.HasValue ? (object)Int5 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@String1", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@String1"]).Value = String1 == null  ? DBNull.Value : (object)String1; 
                _commandFactory.AddParameter(command, "@String2", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@String2"]).Value = String2 == null  ? DBNull.Value : (object)String2; 
                _commandFactory.AddParameter(command, "@Int6", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int6"]).Value = Int6.HasValue ? (object)Int6 : DBNull.Value; 
                command.ExecuteNonQuery();
                lastInsertedId = _commandFactory.LastInsertRowId;
            }

            return lastInsertedId;
        }

        /// <summary>
        /// Inserts a <see cref="ItemEntity"/> item into the SQLite table <c>ItemEntity</c>.
        /// Requires values from all non-nullable columns.
        /// </summary>
        /// <param name="EntityId">The item to insert.</param>
        /// <param name="TaskId">The item to insert.</param>
        /// <param name="ItemTemplateId">The item to insert.</param>
        /// <param name="SortOrder">The item to insert.</param>
        /// <param name="CreatedAt">The item to insert.</param>
        /// <param name="ResultIdValue1">The item to insert.</param>
        /// <param name="ResultIdValue2">The item to insert.</param>
        /// <param name="ResultIdValue3">The item to insert.</param>
        /// <param name="Excluded">The item to insert.</param>
        /// <param name="Comment">The item to insert.</param>
        /// <param name="TargetWeight">The item to insert.</param>
        /// <param name="TargetWeightUnit">The item to insert.</param>
        /// <param name="DisplayUnit">The item to insert.</param>
        /// <param name="TargetWeightPrecision">The item to insert.</param>
        /// <param name="LowerTolerance">The item to insert.</param>
        /// <param name="UpperTolerance">The item to insert.</param>
        /// <param name="LowerToleranceUnit">The item to insert.</param>
        /// <param name="UpperToleranceUnit">The item to insert.</param>
        /// <param name="LowerTolerancePrecision">The item to insert.</param>
        /// <param name="UpperTolerancePrecision">The item to insert.</param>
        /// <param name="Decimal1">The item to insert.</param>
        /// <param name="Decimal2">The item to insert.</param>
        /// <param name="Decimal3">The item to insert.</param>
        /// <param name="Decimal4">The item to insert.</param>
        /// <param name="Decimal5">The item to insert.</param>
        /// <param name="Int1">The item to insert.</param>
        /// <param name="Int2">The item to insert.</param>
        /// <param name="Int3">The item to insert.</param>
        /// <param name="Int4">The item to insert.</param>
        /// <param name="Int5">The item to insert.</param>
        /// <param name="String1">The item to insert.</param>
        /// <param name="String2">The item to insert.</param>
        /// <param name="Int6">The item to insert.</param>
        /// <exception cref="ArgumentException"> when attempting to pass a value with invalid length into a string column</exception> 
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? TaskId, long? ItemTemplateId, long? SortOrder, DateTime? CreatedAt, string ResultIdValue1, string ResultIdValue2, string ResultIdValue3, bool? Excluded, string Comment, decimal? TargetWeight, int? TargetWeightUnit, int? DisplayUnit, int? TargetWeightPrecision, decimal? LowerTolerance, decimal? UpperTolerance, int? LowerToleranceUnit, int? UpperToleranceUnit, int? LowerTolerancePrecision, int? UpperTolerancePrecision, decimal? Decimal1, decimal? Decimal2, decimal? Decimal3, decimal? Decimal4, decimal? Decimal5, int? Int1, int? Int2, int? Int3, int? Int4, int? Int5, string String1, string String2, int? Int6) {
            if (ResultIdValue1 != null && ResultIdValue1.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue1 is 32");
            }
            if (ResultIdValue2 != null && ResultIdValue2.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue2 is 32");
            }
            if (ResultIdValue3 != null && ResultIdValue3.Length > 32) {
               throw new ArgumentException("Max length for ResultIdValue3 is 32");
            }
            if (Comment != null && Comment.Length > 512) {
               throw new ArgumentException("Max length for Comment is 512");
            }
            if (String1 != null && String1.Length > 512) {
               throw new ArgumentException("Max length for String1 is 512");
            }
            if (String2 != null && String2.Length > 512) {
               throw new ArgumentException("Max length for String2 is 512");
            }

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"ItemEntity\" (\"EntityId\", \"TaskId\", \"ItemTemplateId\", \"SortOrder\", \"CreatedAt\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"Excluded\", \"Comment\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\")  VALUES (@EntityId, @TaskId, @ItemTemplateId, @SortOrder, @CreatedAt, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @Excluded, @Comment, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String); 
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId.HasValue ? (object)EntityId : DBNull.Value; 
                _commandFactory.AddParameter(command, "@TaskId", DbType.String); 
                ((IDataParameter)command.Parameters["@TaskId"]).Value = TaskId.HasValue ? (object)TaskId : DBNull.Value; 
                _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String); 
                ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = ItemTemplateId.HasValue ? (object)ItemTemplateId : DBNull.Value; 
                _commandFactory.AddParameter(command, "@SortOrder", DbType.String); 
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value; 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime); 
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value; 
                _commandFactory.AddParameter(command, "@ResultIdValue1", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue1"]).Value = ResultIdValue1 == null  ? DBNull.Value : (object)ResultIdValue1; 
                _commandFactory.AddParameter(command, "@ResultIdValue2", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue2"]).Value = ResultIdValue2 == null  ? DBNull.Value : (object)ResultIdValue2; 
                _commandFactory.AddParameter(command, "@ResultIdValue3", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@ResultIdValue3"]).Value = ResultIdValue3 == null  ? DBNull.Value : (object)ResultIdValue3; 
                _commandFactory.AddParameter(command, "@Excluded", DbType.Boolean); 
                ((IDataParameter)command.Parameters["@Excluded"]).Value = Excluded.HasValue ? (object)Excluded : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Comment", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@Comment"]).Value = Comment == null  ? DBNull.Value : (object)Comment; 
                _commandFactory.AddParameter(command, "@TargetWeight", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@TargetWeight"]).Value = TargetWeight.HasValue ? (object)TargetWeight : DBNull.Value; 
                _commandFactory.AddParameter(command, "@TargetWeightUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@TargetWeightUnit"]).Value = TargetWeightUnit.HasValue ? (object)TargetWeightUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@DisplayUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@DisplayUnit"]).Value = DisplayUnit.HasValue ? (object)DisplayUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@TargetWeightPrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@TargetWeightPrecision"]).Value = TargetWeightPrecision.HasValue ? (object)TargetWeightPrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerTolerance", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@LowerTolerance"]).Value = LowerTolerance.HasValue ? (object)LowerTolerance : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperTolerance", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@UpperTolerance"]).Value = UpperTolerance.HasValue ? (object)UpperTolerance : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerToleranceUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@LowerToleranceUnit"]).Value = LowerToleranceUnit.HasValue ? (object)LowerToleranceUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperToleranceUnit", DbType.Int32); 
                ((IDataParameter)command.Parameters["@UpperToleranceUnit"]).Value = UpperToleranceUnit.HasValue ? (object)UpperToleranceUnit : DBNull.Value; 
                _commandFactory.AddParameter(command, "@LowerTolerancePrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@LowerTolerancePrecision"]).Value = LowerTolerancePrecision.HasValue ? (object)LowerTolerancePrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@UpperTolerancePrecision", DbType.Int32); 
                ((IDataParameter)command.Parameters["@UpperTolerancePrecision"]).Value = UpperTolerancePrecision.HasValue ? (object)UpperTolerancePrecision : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal1"]).Value = Decimal1.HasValue ? (object)Decimal1 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal2"]).Value = Decimal2.HasValue ? (object)Decimal2 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal3"]).Value = Decimal3.HasValue ? (object)Decimal3 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal4", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal4"]).Value = Decimal4.HasValue ? (object)Decimal4 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Decimal5", DbType.Decimal); 
                ((IDataParameter)command.Parameters["@Decimal5"]).Value = Decimal5.HasValue ? (object)Decimal5 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int1", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int2", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int2"]).Value = Int2.HasValue ? (object)Int2 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int3", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int3"]).Value = Int3.HasValue ? (object)Int3 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int4", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int4"]).Value = Int4.HasValue ? (object)Int4 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@Int5", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int5"]).Value = Int5.HasValue ? (object)Int5 : DBNull.Value; 
                _commandFactory.AddParameter(command, "@String1", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@String1"]).Value = String1 == null  ? DBNull.Value : (object)String1; 
                _commandFactory.AddParameter(command, "@String2", DbType.StringFixedLength); 
                ((IDataParameter)command.Parameters["@String2"]).Value = String2 == null  ? DBNull.Value : (object)String2; 
                _commandFactory.AddParameter(command, "@Int6", DbType.Int32); 
                ((IDataParameter)command.Parameters["@Int6"]).Value = Int6.HasValue ? (object)Int6 : DBNull.Value; 
                command.ExecuteNonQuery();
            }


        }

        /// <summary>
        /// Inserts a collection of <see cref="ItemEntity"/> items into the SQLite table <c>ItemEntity</c>.
        /// The commands in this method will run in a transactional context.
        /// </summary>
        /// <param name="items">The collection of <see cref="ItemEntity"/> items to be inserted. May be
        /// an empty collection, but never <c>null</c>.</param>
        /// <exception cref="ArgumentException"> when one of the items to insert contains invalid values.</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<ItemEntity> items)
        {
            if (!items.Any())
            {
                return;
            }

            using (var command = _commandFactory.CreateCommand())
            {
               foreach (var item in items) {
                    if (item.ResultIdValue1 != null && item.ResultIdValue1.Length > 32) {
                        throw new ArgumentException("Max length for ResultIdValue1 is 32");
                    }
                    if (item.ResultIdValue2 != null && item.ResultIdValue2.Length > 32) {
                        throw new ArgumentException("Max length for ResultIdValue2 is 32");
                    }
                    if (item.ResultIdValue3 != null && item.ResultIdValue3.Length > 32) {
                        throw new ArgumentException("Max length for ResultIdValue3 is 32");
                    }
                    if (item.Comment != null && item.Comment.Length > 512) {
                        throw new ArgumentException("Max length for Comment is 512");
                    }
                    if (item.String1 != null && item.String1.Length > 512) {
                        throw new ArgumentException("Max length for String1 is 512");
                    }
                    if (item.String2 != null && item.String2.Length > 512) {
                        throw new ArgumentException("Max length for String2 is 512");
                    }
               }

               command.Parameters.Clear();
               command.CommandText = "INSERT INTO \"ItemEntity\" (\"TaskId\", \"ItemTemplateId\", \"SortOrder\", \"CreatedAt\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"Excluded\", \"Comment\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\") VALUES (@TaskId, @ItemTemplateId, @SortOrder, @CreatedAt, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @Excluded, @Comment, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6)";
                this._commandFactory.AddParameter(command, "@TaskId", DbType.String);
                this._commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                this._commandFactory.AddParameter(command, "@SortOrder", DbType.String);
                this._commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                this._commandFactory.AddParameter(command, "@ResultIdValue1", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@ResultIdValue2", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@ResultIdValue3", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@Excluded", DbType.Boolean);
                this._commandFactory.AddParameter(command, "@Comment", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@TargetWeight", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@TargetWeightUnit", DbType.Int32);
                this._commandFactory.AddParameter(command, "@DisplayUnit", DbType.Int32);
                this._commandFactory.AddParameter(command, "@TargetWeightPrecision", DbType.Int32);
                this._commandFactory.AddParameter(command, "@LowerTolerance", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@UpperTolerance", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@LowerToleranceUnit", DbType.Int32);
                this._commandFactory.AddParameter(command, "@UpperToleranceUnit", DbType.Int32);
                this._commandFactory.AddParameter(command, "@LowerTolerancePrecision", DbType.Int32);
                this._commandFactory.AddParameter(command, "@UpperTolerancePrecision", DbType.Int32);
                this._commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal4", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Decimal5", DbType.Decimal);
                this._commandFactory.AddParameter(command, "@Int1", DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int2", DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int3", DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int4", DbType.Int32);
                this._commandFactory.AddParameter(command, "@Int5", DbType.Int32);
                this._commandFactory.AddParameter(command, "@String1", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@String2", DbType.StringFixedLength);
                this._commandFactory.AddParameter(command, "@Int6", DbType.Int32);

                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@TaskId"]).Value = item.TaskId;
                    ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = item.ItemTemplateId;
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@ResultIdValue1"]).Value = item.ResultIdValue1 == null ? DBNull.Value : (object)item.ResultIdValue1;
                    ((IDataParameter)command.Parameters["@ResultIdValue2"]).Value = item.ResultIdValue2 == null ? DBNull.Value : (object)item.ResultIdValue2;
                    ((IDataParameter)command.Parameters["@ResultIdValue3"]).Value = item.ResultIdValue3 == null ? DBNull.Value : (object)item.ResultIdValue3;
                    ((IDataParameter)command.Parameters["@Excluded"]).Value = item.Excluded;
                    ((IDataParameter)command.Parameters["@Comment"]).Value = item.Comment == null ? DBNull.Value : (object)item.Comment;
                    ((IDataParameter)command.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@DisplayUnit"]).Value = item.DisplayUnit.HasValue ? (object)item.DisplayUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@String1"]).Value = item.String1 == null ? DBNull.Value : (object)item.String1;
                    ((IDataParameter)command.Parameters["@String2"]).Value = item.String2 == null ? DBNull.Value : (object)item.String2;
                    ((IDataParameter)command.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;

                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        #endregion Insert

        #region Delete

        /// <summary>
        /// Removes a <see cref="ItemEntity"/> item from the SQLite table <c>ItemEntity</c>.
        /// </summary>
        /// <param name="item">The item to be deleted. It may not be new.</param>
        /// <exception cref="ArgumentOutOfRangeException"> when the item to be deleted is new.</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(ItemEntity item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes a collection of <see cref="ItemEntity"/> items from the SQLite table <c>ItemEntity</c>
        /// based on the value of the primary key.
        /// The commands in this method will run in a transactional context.
        /// </summary>
        /// <param name="items">The collection of <see cref="ItemEntity"/> items to be deleted. May be
        /// an empty collection, but never <c>null</c>.  No new item may be included.</param>
        /// <exception cref="ArgumentOutOfRangeException"> when one of the items to be deleted is new.</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<ItemEntity> items)
        {
            if (!items.Any())
            {
                return;
            }

            if (items.Any(i => i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                command.Prepare();

                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;                    
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes items from the SQLite table <c>ItemEntity</c> that match for
        /// the value of the <c>EntityId</c> column and returns the number of affected rows.
        /// </summary>
        /// <param name="EntityId">The filter value in the <c>EntityId</c> column used to delete the items.</param>
        /// <returns>The number of affected rows.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes items from the SQLite table <c>ItemEntity</c> that match for
        /// the value of the <c>TaskId</c> column and returns the number of affected rows.
        /// </summary>
        /// <param name="TaskId">The filter value in the <c>TaskId</c> column used to delete the items.</param>
        /// <returns>The number of affected rows.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByTaskId(long TaskId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\" WHERE \"TaskId\"=@TaskId";
                _commandFactory.AddParameter(command, "@TaskId", DbType.String);
                ((IDataParameter)command.Parameters["@TaskId"]).Value = TaskId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes items from the SQLite table <c>ItemEntity</c> that match for
        /// the value of the <c>ItemTemplateId</c> column and returns the number of affected rows.
        /// </summary>
        /// <param name="ItemTemplateId">The filter value in the <c>ItemTemplateId</c> column
        /// used to delete the items.</param>
        /// <returns>The number of affected rows.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByItemTemplateId(long ItemTemplateId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\" WHERE \"ItemTemplateId\"=@ItemTemplateId";
                _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = ItemTemplateId;

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes all items in the SQLite table <c>ItemEntity</c> and returns the number of affected rows.
        /// </summary>
        /// <returns>The number of affected rows.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ItemEntity\"";
                return command.ExecuteNonQuery();
            }
        }

        #endregion Delete

        #region Update

        /// <summary>
        /// Updates the SQLite table <c>ItemEntity</c> by matching the primary keys to the values of the item,
        /// and inserts the item if no row matched.
        /// </summary>
        /// <param name="item">The item to be saved.</param>
        /// <exception cref="ArgumentOutOfRangeException"> if the value of an item cannot be saved.</exception> 
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(ItemEntity item) {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"ItemEntity\" SET \"TaskId\" = @TaskId, \"ItemTemplateId\" = @ItemTemplateId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"ResultIdValue1\" = @ResultIdValue1, \"ResultIdValue2\" = @ResultIdValue2, \"ResultIdValue3\" = @ResultIdValue3, \"Excluded\" = @Excluded, \"Comment\" = @Comment, \"TargetWeight\" = @TargetWeight, \"TargetWeightUnit\" = @TargetWeightUnit, \"DisplayUnit\" = @DisplayUnit, \"TargetWeightPrecision\" = @TargetWeightPrecision, \"LowerTolerance\" = @LowerTolerance, \"UpperTolerance\" = @UpperTolerance, \"LowerToleranceUnit\" = @LowerToleranceUnit, \"UpperToleranceUnit\" = @UpperToleranceUnit, \"LowerTolerancePrecision\" = @LowerTolerancePrecision, \"UpperTolerancePrecision\" = @UpperTolerancePrecision, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"Decimal4\" = @Decimal4, \"Decimal5\" = @Decimal5, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"String1\" = @String1, \"String2\" = @String2, \"Int6\" = @Int6 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@TaskId", DbType.String);
                ((IDataParameter)command.Parameters["@TaskId"]).Value = item.TaskId;
                _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = item.ItemTemplateId;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.String);
                ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@ResultIdValue1", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@ResultIdValue1"]).Value = item.ResultIdValue1 == null ? DBNull.Value : (object)item.ResultIdValue1;
                _commandFactory.AddParameter(command, "@ResultIdValue2", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@ResultIdValue2"]).Value = item.ResultIdValue2 == null ? DBNull.Value : (object)item.ResultIdValue2;
                _commandFactory.AddParameter(command, "@ResultIdValue3", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@ResultIdValue3"]).Value = item.ResultIdValue3 == null ? DBNull.Value : (object)item.ResultIdValue3;
                _commandFactory.AddParameter(command, "@Excluded", DbType.Boolean);
                ((IDataParameter)command.Parameters["@Excluded"]).Value = item.Excluded;
                _commandFactory.AddParameter(command, "@Comment", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@Comment"]).Value = item.Comment == null ? DBNull.Value : (object)item.Comment;
                _commandFactory.AddParameter(command, "@TargetWeight", DbType.Decimal);
                ((IDataParameter)command.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                _commandFactory.AddParameter(command, "@TargetWeightUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@DisplayUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@DisplayUnit"]).Value = item.DisplayUnit.HasValue ? (object)item.DisplayUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@TargetWeightPrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@LowerTolerance", DbType.Decimal);
                ((IDataParameter)command.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                _commandFactory.AddParameter(command, "@UpperTolerance", DbType.Decimal);
                ((IDataParameter)command.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                _commandFactory.AddParameter(command, "@LowerToleranceUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@UpperToleranceUnit", DbType.Int32);
                ((IDataParameter)command.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(command, "@LowerTolerancePrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@UpperTolerancePrecision", DbType.Int32);
                ((IDataParameter)command.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal4", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Decimal5", DbType.Decimal);
                ((IDataParameter)command.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int1", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int2", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int3", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int4", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                _commandFactory.AddParameter(command, "@Int5", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                _commandFactory.AddParameter(command, "@String1", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@String1"]).Value = item.String1 == null ? DBNull.Value : (object)item.String1;
                _commandFactory.AddParameter(command, "@String2", DbType.StringFixedLength);
                ((IDataParameter)command.Parameters["@String2"]).Value = item.String2 == null ? DBNull.Value : (object)item.String2;
                _commandFactory.AddParameter(command, "@Int6", DbType.Int32);
                ((IDataParameter)command.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;

                var updatedRows = command.ExecuteNonQuery();

                if (updatedRows == 0) {
                    Create(item);
                }
                else if (updatedRows != 1) {
                    throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", updatedRows));
                }
            }
        }

        /// <summary>
        /// Updates the SQLite table <c>ItemEntity</c> by matching the primary keys to the values of the items,
        /// and inserts each item for which no row matched.
        /// </summary>
        /// <param name="items">A collection of <see cref="ItemEntity"/> items to be updated. May be an empty collection, but never <c>null</c>.</param>
        /// <exception cref="ArgumentOutOfRangeException"> if the value of an item cannot be saved.</exception> 
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<ItemEntity> items) {
            if (!items.Any()) {
                return;
            }

            using (var command = _commandFactory.CreateCommand()) {
                command.CommandText = "UPDATE \"ItemEntity\" SET \"TaskId\" = @TaskId, \"ItemTemplateId\" = @ItemTemplateId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"ResultIdValue1\" = @ResultIdValue1, \"ResultIdValue2\" = @ResultIdValue2, \"ResultIdValue3\" = @ResultIdValue3, \"Excluded\" = @Excluded, \"Comment\" = @Comment, \"TargetWeight\" = @TargetWeight, \"TargetWeightUnit\" = @TargetWeightUnit, \"DisplayUnit\" = @DisplayUnit, \"TargetWeightPrecision\" = @TargetWeightPrecision, \"LowerTolerance\" = @LowerTolerance, \"UpperTolerance\" = @UpperTolerance, \"LowerToleranceUnit\" = @LowerToleranceUnit, \"UpperToleranceUnit\" = @UpperToleranceUnit, \"LowerTolerancePrecision\" = @LowerTolerancePrecision, \"UpperTolerancePrecision\" = @UpperTolerancePrecision, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"Decimal4\" = @Decimal4, \"Decimal5\" = @Decimal5, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"String1\" = @String1, \"String2\" = @String2, \"Int6\" = @Int6 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                _commandFactory.AddParameter(command, "@TaskId", DbType.String);
                _commandFactory.AddParameter(command, "@ItemTemplateId", DbType.String);
                _commandFactory.AddParameter(command, "@SortOrder", DbType.String);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@ResultIdValue1", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@ResultIdValue2", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@ResultIdValue3", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@Excluded", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Comment", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@TargetWeight", DbType.Decimal);
                _commandFactory.AddParameter(command, "@TargetWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@DisplayUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@TargetWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@LowerTolerance", DbType.Decimal);
                _commandFactory.AddParameter(command, "@UpperTolerance", DbType.Decimal);
                _commandFactory.AddParameter(command, "@LowerToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@UpperToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(command, "@LowerTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@UpperTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Decimal3", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Decimal4", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Decimal5", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Int1", DbType.Int32);
                _commandFactory.AddParameter(command, "@Int2", DbType.Int32);
                _commandFactory.AddParameter(command, "@Int3", DbType.Int32);
                _commandFactory.AddParameter(command, "@Int4", DbType.Int32);
                _commandFactory.AddParameter(command, "@Int5", DbType.Int32);
                _commandFactory.AddParameter(command, "@String1", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@String2", DbType.StringFixedLength);
                _commandFactory.AddParameter(command, "@Int6", DbType.Int32);
                command.Prepare();

                foreach (var item in items) {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TaskId"]).Value = item.TaskId;
                    ((IDataParameter)command.Parameters["@ItemTemplateId"]).Value = item.ItemTemplateId;
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@ResultIdValue1"]).Value = item.ResultIdValue1 == null ? DBNull.Value : (object)item.ResultIdValue1;
                    ((IDataParameter)command.Parameters["@ResultIdValue2"]).Value = item.ResultIdValue2 == null ? DBNull.Value : (object)item.ResultIdValue2;
                    ((IDataParameter)command.Parameters["@ResultIdValue3"]).Value = item.ResultIdValue3 == null ? DBNull.Value : (object)item.ResultIdValue3;
                    ((IDataParameter)command.Parameters["@Excluded"]).Value = item.Excluded;
                    ((IDataParameter)command.Parameters["@Comment"]).Value = item.Comment == null ? DBNull.Value : (object)item.Comment;
                    ((IDataParameter)command.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@DisplayUnit"]).Value = item.DisplayUnit.HasValue ? (object)item.DisplayUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                    ((IDataParameter)command.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                    ((IDataParameter)command.Parameters["@String1"]).Value = item.String1 == null ? DBNull.Value : (object)item.String1;
                    ((IDataParameter)command.Parameters["@String2"]).Value = item.String2 == null ? DBNull.Value : (object)item.String2;
                    ((IDataParameter)command.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;

                    var updatedRows = command.ExecuteNonQuery();
                    if (updatedRows == 0) {
                        Create(item);
                    }
                    else if (updatedRows != 1) {
                        throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", updatedRows));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a <see cref="ItemEntity"/> item into the SQLite table <c>ItemEntity</c> if the item is new,
        /// otherwise updates the table by matching the primary keys to the values of the item.
        /// </summary>
        /// <param name="item">The item to be saved.</param>
        /// <exception cref="ArgumentException"> Thrown if the item cannot be saved.</exception>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(ItemEntity item)
        {
            if (item.IsNew)
            {
                Create(item);
                return;
            }

            Update(item);
        }

        /// <summary>
        /// Inserts a collection of <see cref="ItemEntity"/> items into the SQLite table <c>ItemEntity</c> if the items are new,
        /// otherwise updates the table by matching the primary keys to the values of the items.
        /// The commands in this method will run in a transactional context.
        /// </summary>
        /// <param name="items">The collection of <see cref="ItemEntity"/> items to be saved. May be
        /// an empty collection, but never <c>null</c>.</param>
        /// <exception cref="ArgumentException"> when an item cannot be saved.</exception> 
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<ItemEntity> items)
        {
            // Update existing items.
            Update(items.Where(i => !i.IsNew));
            // Insert new items.
            Create(items.Where(i => i.IsNew));
        }

        #endregion Update

        #region Count

        /// <summary>
        /// Executes the query <c>SELECT COUNT(*) FROM ItemEntity</c>
        /// </summary>
        /// <returns>The number of items in the <c>ItemEntity</c> table.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"ItemEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
        public int DeleteByMethodGroup(long methodGroup) {
            int result;
            using (IDbCommand command = this._commandFactory.CreateCommand()) {
                command.CommandText = "DELETE FROM \"" + ItemName + "\" "
                                                + "WHERE ("
                                                + "\"TaskId\" " 
                                                + "IN (SELECT \"EntityId\" FROM \"" + TaskName + "\" "
                                                + "WHERE (\"MethodId\" " 
                                                + "IN (SELECT \"EntityId\" FROM \"" + MethodName + "\" "
                                                + "WHERE (\"MethodGroup\" = @MethodGroup)))));";
                ((IDataParameter)this._commandFactory.AddParameter(command, "@MethodGroup", DbType.String)).Value = methodGroup;

                result = command.ExecuteNonQuery();
            }
            return result;
        }

        #endregion Count

        #endregion Methods 
    }
    #endregion public class ItemEntityRepository
}
