using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Represents the repository for the ItemTemplateEntity entity.
    /// </summary>
    public class ItemTemplateEntityRepository : IItemTemplateEntityRepository, IRepository<ItemTemplateEntity>
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTemplateEntityRepository"/> class.
        /// </summary>
        /// <remarks>Currently only here to prevent users from constructing with no arguments.</remarks>
        private ItemTemplateEntityRepository()
        { }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ItemTemplateEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #region SELECT

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Return all items as a list.
        /// </summary>
        public ICollection<ItemTemplateEntity> ToList()
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\"";
                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Return all items as an array.
        /// </summary>
        public ItemTemplateEntity[] ToArray()
        {
            ICollection<ItemTemplateEntity> items = ToList();
            return items.ToArray();
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Return all items as a list.
        /// </summary>
        /// <param name="count">The number of items to return.</param>
        public ICollection<ItemTemplateEntity> ToList(int count)
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = $"SELECT * FROM \"ItemTemplateEntity\" ORDER BY \"EntityId\" LIMIT({count}) ";
                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Return all items as an array.
        /// </summary>
        /// <param name="count">The number of items to return.</param>
        public ItemTemplateEntity[] ToArray(int count)
        {
            ICollection<ItemTemplateEntity> items = ToList(count);
            return items.ToArray();
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemTemplateEntity> SelectByEntityId(long?EntityId)
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                    ((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"EntityId\" IS NULL";
                }

                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemTemplateEntity> SelectByMethodId(long?MethodId)
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                if (MethodId.HasValue)
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"MethodId\"=@MethodId";
                    _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                    ((IDataParameter)cmd.Parameters["@MethodId"]).Value = MethodId;
                }
                else
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"MethodId\" IS NULL";
                }

                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemTemplateEntity> SelectByEntityId(long?EntityId, int count)
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                    ((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ItemTemplateEntity> SelectByMethodId(long?MethodId, int count)
        {
            var items = new List<ItemTemplateEntity>();

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                if (MethodId.HasValue)
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"MethodId\"=@MethodId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                    ((IDataParameter)cmd.Parameters["@MethodId"]).Value = MethodId;
                }
                else
                {
                    cmd.CommandText = "SELECT * FROM \"ItemTemplateEntity\" WHERE \"MethodId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(cmd, items);
            }

            return items;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<ItemTemplateEntity> list)
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new ItemTemplateEntity
                    {
                        EntityId = Convert.ToInt64(reader["EntityId"]),
                        MethodId = Convert.ToInt64(reader["MethodId"]),
                        SortOrder = Convert.ToInt64(reader["SortOrder"]),
                        CreatedAt = (System.DateTime)reader["CreatedAt"],
                        Status = Convert.ToInt32(reader["Status"]),
                        ItemType = Convert.ToInt32(reader["ItemType"]),
                        ResultIdValue1 = reader.IsDBNull(reader.GetOrdinal("ResultIdValue1")) ? null : reader["ResultIdValue1"] as System.String,
                        ResultIdValue2 = reader.IsDBNull(reader.GetOrdinal("ResultIdValue2")) ? null : reader["ResultIdValue2"] as System.String,
                        ResultIdValue3 = reader.IsDBNull(reader.GetOrdinal("ResultIdValue3")) ? null : reader["ResultIdValue3"] as System.String,
                        TargetWeight = reader.IsDBNull(reader.GetOrdinal("TargetWeight")) ? (decimal?)null : ((System.Decimal)reader["TargetWeight"]),
                        TargetWeightUnit = reader.IsDBNull(reader.GetOrdinal("TargetWeightUnit")) ? (int?)null : Convert.ToInt32(reader["TargetWeightUnit"]),
                        DisplayUnit = Convert.ToInt32(reader["DisplayUnit"]),
                        TargetWeightPrecision = reader.IsDBNull(reader.GetOrdinal("TargetWeightPrecision")) ? (int?)null : Convert.ToInt32(reader["TargetWeightPrecision"]),
                        LowerTolerance = reader.IsDBNull(reader.GetOrdinal("LowerTolerance")) ? (decimal?)null : ((System.Decimal)reader["LowerTolerance"]),
                        UpperTolerance = reader.IsDBNull(reader.GetOrdinal("UpperTolerance")) ? (decimal?)null : ((System.Decimal)reader["UpperTolerance"]),
                        LowerToleranceUnit = reader.IsDBNull(reader.GetOrdinal("LowerToleranceUnit")) ? (int?)null : Convert.ToInt32(reader["LowerToleranceUnit"]),
                        UpperToleranceUnit = reader.IsDBNull(reader.GetOrdinal("UpperToleranceUnit")) ? (int?)null : Convert.ToInt32(reader["UpperToleranceUnit"]),
                        LowerTolerancePrecision = reader.IsDBNull(reader.GetOrdinal("LowerTolerancePrecision")) ? (int?)null : Convert.ToInt32(reader["LowerTolerancePrecision"]),
                        UpperTolerancePrecision = reader.IsDBNull(reader.GetOrdinal("UpperTolerancePrecision")) ? (int?)null : Convert.ToInt32(reader["UpperTolerancePrecision"]),
                        Decimal1 = reader.IsDBNull(reader.GetOrdinal("Decimal1")) ? (decimal?)null : ((System.Decimal)reader["Decimal1"]),
                        Decimal2 = reader.IsDBNull(reader.GetOrdinal("Decimal2")) ? (decimal?)null : ((System.Decimal)reader["Decimal2"]),
                        Decimal3 = reader.IsDBNull(reader.GetOrdinal("Decimal3")) ? (decimal?)null : ((System.Decimal)reader["Decimal3"]),
                        Decimal4 = reader.IsDBNull(reader.GetOrdinal("Decimal4")) ? (decimal?)null : ((System.Decimal)reader["Decimal4"]),
                        Decimal5 = reader.IsDBNull(reader.GetOrdinal("Decimal5")) ? (decimal?)null : ((System.Decimal)reader["Decimal5"]),
                        Int1 = reader.IsDBNull(reader.GetOrdinal("Int1")) ? (int?)null : Convert.ToInt32(reader["Int1"]),
                        Int2 = reader.IsDBNull(reader.GetOrdinal("Int2")) ? (int?)null : Convert.ToInt32(reader["Int2"]),
                        Int3 = reader.IsDBNull(reader.GetOrdinal("Int3")) ? (int?)null : Convert.ToInt32(reader["Int3"]),
                        Int4 = reader.IsDBNull(reader.GetOrdinal("Int4")) ? (int?)null : Convert.ToInt32(reader["Int4"]),
                        Int5 = reader.IsDBNull(reader.GetOrdinal("Int5")) ? (int?)null : Convert.ToInt32(reader["Int5"]),
                        String1 = reader.IsDBNull(reader.GetOrdinal("String1")) ? null : reader["String1"] as System.String,
                        String2 = reader.IsDBNull(reader.GetOrdinal("String2")) ? null : reader["String2"] as System.String,
                        Int6 = reader.IsDBNull(reader.GetOrdinal("Int6")) ? (int?)null : Convert.ToInt32(reader["Int6"]),
                        Int7 = reader.IsDBNull(reader.GetOrdinal("Int7")) ? (int?)null : Convert.ToInt32(reader["Int7"]),
                        Int8 = reader.IsDBNull(reader.GetOrdinal("Int8")) ? (int?)null : Convert.ToInt32(reader["Int8"]),
                        Bool1 = reader.IsDBNull(reader.GetOrdinal("Bool1")) ? (bool?)null : ((System.Boolean)reader["Bool1"]),
                        Int9 = reader.IsDBNull(reader.GetOrdinal("Int9")) ? (int?)null : Convert.ToInt32(reader["Int9"]),
                        Int10 = reader.IsDBNull(reader.GetOrdinal("Int10")) ? (int?)null : Convert.ToInt32(reader["Int10"])
                    };

                    list.Add(item);
                }
            }
        }

        #endregion

        #region INSERT

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(ItemTemplateEntity item)
        {
            // set new auto generated primary key value
            item.EntityId = Create(item.MethodId, item.SortOrder, item.CreatedAt, item.Status, item.ItemType, item.ResultIdValue1, item.ResultIdValue2, item.ResultIdValue3, item.TargetWeight, item.TargetWeightUnit, item.DisplayUnit, item.TargetWeightPrecision, item.LowerTolerance, item.UpperTolerance, item.LowerToleranceUnit, item.UpperToleranceUnit, item.LowerTolerancePrecision, item.UpperTolerancePrecision, item.Decimal1, item.Decimal2, item.Decimal3, item.Decimal4, item.Decimal5, item.Int1, item.Int2, item.Int3, item.Int4, item.Int5, item.String1, item.String2, item.Int6, item.Int7, item.Int8, item.Bool1, item.Int9, item.Int10);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long?Create(long?MethodId, long?SortOrder, DateTime?CreatedAt, int?Status, int?ItemType, System.String ResultIdValue1, System.String ResultIdValue2, System.String ResultIdValue3, decimal?TargetWeight, int?TargetWeightUnit, int?DisplayUnit, int?TargetWeightPrecision, decimal?LowerTolerance, decimal?UpperTolerance, int?LowerToleranceUnit, int?UpperToleranceUnit, int?LowerTolerancePrecision, int?UpperTolerancePrecision, decimal?Decimal1, decimal?Decimal2, decimal?Decimal3, decimal?Decimal4, decimal?Decimal5, int?Int1, int?Int2, int?Int3, int?Int4, int?Int5, System.String String1, System.String String2, int?Int6, int?Int7, int?Int8, bool?Bool1, int?Int9, int?Int10)
        {
            if(ResultIdValue1 != null && ResultIdValue1.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue1 is 32");
            }
            if(ResultIdValue2 != null && ResultIdValue2.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue2 is 32");
            }
            if(ResultIdValue3 != null && ResultIdValue3.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue3 is 32");
            }
            if(String1 != null && String1.Length > 512)
            {
                throw new ArgumentException("Max length for String1 is 512");
            }
            if(String2 != null && String2.Length > 512)
            {
                throw new ArgumentException("Max length for String2 is 512");
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO \"ItemTemplateEntity\" (\"MethodId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ItemType\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\", \"Int7\", \"Int8\", \"Bool1\", \"Int9\", \"Int10\")  VALUES (@MethodId, @SortOrder, @CreatedAt, @Status, @ItemType, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6, @Int7, @Int8, @Bool1, @Int9, @Int10)";

                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@MethodId"]).Value = MethodId.HasValue ? (object)MethodId : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Status"]).Value = Status.HasValue ? (object)Status : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ItemType", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@ItemType"]).Value = ItemType.HasValue ? (object)ItemType : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue1", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue1"]).Value = ResultIdValue1 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue2", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue2"]).Value = ResultIdValue2 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue3", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue3"]).Value = ResultIdValue3 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeight", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@TargetWeight"]).Value = TargetWeight.HasValue ? (object)TargetWeight : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeightUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightUnit"]).Value = TargetWeightUnit.HasValue ? (object)TargetWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@DisplayUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@DisplayUnit"]).Value = DisplayUnit.HasValue ? (object)DisplayUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeightPrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightPrecision"]).Value = TargetWeightPrecision.HasValue ? (object)TargetWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@LowerTolerance"]).Value = LowerTolerance.HasValue ? (object)LowerTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@UpperTolerance"]).Value = UpperTolerance.HasValue ? (object)UpperTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerToleranceUnit"]).Value = LowerToleranceUnit.HasValue ? (object)LowerToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperToleranceUnit"]).Value = UpperToleranceUnit.HasValue ? (object)UpperToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerTolerancePrecision"]).Value = LowerTolerancePrecision.HasValue ? (object)LowerTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperTolerancePrecision"]).Value = UpperTolerancePrecision.HasValue ? (object)UpperTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = Decimal1.HasValue ? (object)Decimal1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = Decimal2.HasValue ? (object)Decimal2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = Decimal3.HasValue ? (object)Decimal3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal4", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal4"]).Value = Decimal4.HasValue ? (object)Decimal4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal5", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal5"]).Value = Decimal5.HasValue ? (object)Decimal5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int2"]).Value = Int2.HasValue ? (object)Int2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int3"]).Value = Int3.HasValue ? (object)Int3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int4"]).Value = Int4.HasValue ? (object)Int4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int5"]).Value = Int5.HasValue ? (object)Int5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                ((IDataParameter)cmd.Parameters["@String1"]).Value = String1 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                ((IDataParameter)cmd.Parameters["@String2"]).Value = String2 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int6"]).Value = Int6.HasValue ? (object)Int6 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int7"]).Value = Int7.HasValue ? (object)Int7 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int8"]).Value = Int8.HasValue ? (object)Int8 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                ((IDataParameter)cmd.Parameters["@Bool1"]).Value = Bool1.HasValue ? (object)Bool1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int9"]).Value = Int9.HasValue ? (object)Int9 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int10"]).Value = Int10.HasValue ? (object)Int10 : DBNull.Value;

                cmd.ExecuteNonQuery();
                return _commandFactory.LastInsertRowId;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long?EntityId, long?MethodId, long?SortOrder, DateTime?CreatedAt, int?Status, int?ItemType, System.String ResultIdValue1, System.String ResultIdValue2, System.String ResultIdValue3, decimal?TargetWeight, int?TargetWeightUnit, int?DisplayUnit, int?TargetWeightPrecision, decimal?LowerTolerance, decimal?UpperTolerance, int?LowerToleranceUnit, int?UpperToleranceUnit, int?LowerTolerancePrecision, int?UpperTolerancePrecision, decimal?Decimal1, decimal?Decimal2, decimal?Decimal3, decimal?Decimal4, decimal?Decimal5, int?Int1, int?Int2, int?Int3, int?Int4, int?Int5, System.String String1, System.String String2, int?Int6, int?Int7, int?Int8, bool?Bool1, int?Int9, int?Int10)
        {
            if(ResultIdValue1 != null && ResultIdValue1.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue1 is 32");
            }
            if(ResultIdValue2 != null && ResultIdValue2.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue2 is 32");
            }
            if(ResultIdValue3 != null && ResultIdValue3.Length > 32)
            {
                throw new ArgumentException("Max length for ResultIdValue3 is 32");
            }
            if(String1 != null && String1.Length > 512)
            {
                throw new ArgumentException("Max length for String1 is 512");
            }
            if(String2 != null && String2.Length > 512)
            {
                throw new ArgumentException("Max length for String2 is 512");
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO \"ItemTemplateEntity\" (\"EntityId\", \"MethodId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ItemType\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\", \"Int7\", \"Int8\", \"Bool1\", \"Int9\", \"Int10\")  VALUES (@EntityId, @MethodId, @SortOrder, @CreatedAt, @Status, @ItemType, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6, @Int7, @Int8, @Bool1, @Int9, @Int10)";

                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@MethodId"]).Value = MethodId.HasValue ? (object)MethodId : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Status"]).Value = Status.HasValue ? (object)Status : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ItemType", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@ItemType"]).Value = ItemType.HasValue ? (object)ItemType : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue1", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue1"]).Value = ResultIdValue1 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue2", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue2"]).Value = ResultIdValue2 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue3", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue3"]).Value = ResultIdValue3 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeight", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@TargetWeight"]).Value = TargetWeight.HasValue ? (object)TargetWeight : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeightUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightUnit"]).Value = TargetWeightUnit.HasValue ? (object)TargetWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@DisplayUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@DisplayUnit"]).Value = DisplayUnit.HasValue ? (object)DisplayUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeightPrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightPrecision"]).Value = TargetWeightPrecision.HasValue ? (object)TargetWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@LowerTolerance"]).Value = LowerTolerance.HasValue ? (object)LowerTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@UpperTolerance"]).Value = UpperTolerance.HasValue ? (object)UpperTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerToleranceUnit"]).Value = LowerToleranceUnit.HasValue ? (object)LowerToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperToleranceUnit"]).Value = UpperToleranceUnit.HasValue ? (object)UpperToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerTolerancePrecision"]).Value = LowerTolerancePrecision.HasValue ? (object)LowerTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperTolerancePrecision"]).Value = UpperTolerancePrecision.HasValue ? (object)UpperTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = Decimal1.HasValue ? (object)Decimal1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = Decimal2.HasValue ? (object)Decimal2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = Decimal3.HasValue ? (object)Decimal3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal4", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal4"]).Value = Decimal4.HasValue ? (object)Decimal4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal5", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal5"]).Value = Decimal5.HasValue ? (object)Decimal5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int1"]).Value = Int1.HasValue ? (object)Int1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int2"]).Value = Int2.HasValue ? (object)Int2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int3"]).Value = Int3.HasValue ? (object)Int3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int4"]).Value = Int4.HasValue ? (object)Int4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int5"]).Value = Int5.HasValue ? (object)Int5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                ((IDataParameter)cmd.Parameters["@String1"]).Value = String1 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                ((IDataParameter)cmd.Parameters["@String2"]).Value = String2 ?? (object)DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int6"]).Value = Int6.HasValue ? (object)Int6 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int7"]).Value = Int7.HasValue ? (object)Int7 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int8"]).Value = Int8.HasValue ? (object)Int8 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                ((IDataParameter)cmd.Parameters["@Bool1"]).Value = Bool1.HasValue ? (object)Bool1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int9"]).Value = Int9.HasValue ? (object)Int9 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int10"]).Value = Int10.HasValue ? (object)Int10 : DBNull.Value;
            
                cmd.ExecuteNonQuery();
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<ItemTemplateEntity> items)
        {
            if (!items.Any())
            {
                return;
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                foreach (ItemTemplateEntity item in items)
                {
                    if(item.ResultIdValue1 != null && item.ResultIdValue1.Length > 32)
                    {
                        throw new ArgumentException("Max length for ResultIdValue1 is 32");
                    }

                    if(item.ResultIdValue2 != null && item.ResultIdValue2.Length > 32)
                    {
                        throw new ArgumentException("Max length for ResultIdValue2 is 32");
                    }

                    if(item.ResultIdValue3 != null && item.ResultIdValue3.Length > 32)
                    {
                        throw new ArgumentException("Max length for ResultIdValue3 is 32");
                    }

                    if(item.String1 != null && item.String1.Length > 512)
                    {
                        throw new ArgumentException("Max length for String1 is 512");
                    }

                    if(item.String2 != null && item.String2.Length > 512)
                    {
                        throw new ArgumentException("Max length for String2 is 512");
                    }
                }

                cmd.Parameters.Clear();
                cmd.CommandText = "INSERT INTO \"ItemTemplateEntity\" (\"MethodId\", \"SortOrder\", \"CreatedAt\", \"Status\", \"ItemType\", \"ResultIdValue1\", \"ResultIdValue2\", \"ResultIdValue3\", \"TargetWeight\", \"TargetWeightUnit\", \"DisplayUnit\", \"TargetWeightPrecision\", \"LowerTolerance\", \"UpperTolerance\", \"LowerToleranceUnit\", \"UpperToleranceUnit\", \"LowerTolerancePrecision\", \"UpperTolerancePrecision\", \"Decimal1\", \"Decimal2\", \"Decimal3\", \"Decimal4\", \"Decimal5\", \"Int1\", \"Int2\", \"Int3\", \"Int4\", \"Int5\", \"String1\", \"String2\", \"Int6\", \"Int7\", \"Int8\", \"Bool1\", \"Int9\", \"Int10\") VALUES (@MethodId, @SortOrder, @CreatedAt, @Status, @ItemType, @ResultIdValue1, @ResultIdValue2, @ResultIdValue3, @TargetWeight, @TargetWeightUnit, @DisplayUnit, @TargetWeightPrecision, @LowerTolerance, @UpperTolerance, @LowerToleranceUnit, @UpperToleranceUnit, @LowerTolerancePrecision, @UpperTolerancePrecision, @Decimal1, @Decimal2, @Decimal3, @Decimal4, @Decimal5, @Int1, @Int2, @Int3, @Int4, @Int5, @String1, @String2, @Int6, @Int7, @Int8, @Bool1, @Int9, @Int10)";

                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@ItemType", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@ResultIdValue1", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdValue2", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdValue3", DbType.String);
                _commandFactory.AddParameter(cmd, "@TargetWeight", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@TargetWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@DisplayUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@TargetWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@LowerTolerance", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@UpperTolerance", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@LowerToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@UpperToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@LowerTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@UpperTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal4", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal5", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Int32);

                foreach (ItemTemplateEntity item in items)
                {
                    ((IDataParameter)cmd.Parameters["@MethodId"]).Value = (object)item.MethodId;
                    ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = (object)item.SortOrder;
                    ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                    ((IDataParameter)cmd.Parameters["@Status"]).Value = (object)item.Status;
                    ((IDataParameter)cmd.Parameters["@ItemType"]).Value = (object)item.ItemType;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue1"]).Value = (object)item.ResultIdValue1 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue2"]).Value = (object)item.ResultIdValue2 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue3"]).Value = (object)item.ResultIdValue3 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@DisplayUnit"]).Value = (object)item.DisplayUnit;
                    ((IDataParameter)cmd.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@String1"]).Value = item.String1 ?? (object)DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@String2"]).Value = item.String2 ?? (object)DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int7"]).Value = item.Int7.HasValue ? (object)item.Int7 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int8"]).Value = item.Int8.HasValue ? (object)item.Int8 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Bool1"]).Value = item.Bool1.HasValue ? (object)item.Bool1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int9"]).Value = item.Int9.HasValue ? (object)item.Int9 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int10"]).Value = item.Int10.HasValue ? (object)item.Int10 : DBNull.Value;

                    cmd.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        #endregion

        #region DELETE

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(ItemTemplateEntity item)
        {
            if(item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM \"ItemTemplateEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;

                cmd.ExecuteNonQuery();
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<ItemTemplateEntity> items)
        {
            if (!items.Any())
            {
                return;
            }
            if (items.Any(i => i.IsNew))
            {
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM \"ItemTemplateEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                cmd.Prepare();

                foreach (ItemTemplateEntity item in items)
                {
                    ((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;

                    cmd.ExecuteNonQuery();
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM \"ItemTemplateEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@EntityId"]).Value = EntityId;
                return cmd.ExecuteNonQuery();
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByMethodId(long MethodId)
        {
            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM \"ItemTemplateEntity\" WHERE \"MethodId\"=@MethodId";
                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@MethodId"]).Value = MethodId;
                return cmd.ExecuteNonQuery();
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM \"ItemTemplateEntity\"";
                return cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region UPDATE

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(ItemTemplateEntity item)
        {
            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "UPDATE \"ItemTemplateEntity\" SET \"MethodId\" = @MethodId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Status\" = @Status, \"ItemType\" = @ItemType, \"ResultIdValue1\" = @ResultIdValue1, \"ResultIdValue2\" = @ResultIdValue2, \"ResultIdValue3\" = @ResultIdValue3, \"TargetWeight\" = @TargetWeight, \"TargetWeightUnit\" = @TargetWeightUnit, \"DisplayUnit\" = @DisplayUnit, \"TargetWeightPrecision\" = @TargetWeightPrecision, \"LowerTolerance\" = @LowerTolerance, \"UpperTolerance\" = @UpperTolerance, \"LowerToleranceUnit\" = @LowerToleranceUnit, \"UpperToleranceUnit\" = @UpperToleranceUnit, \"LowerTolerancePrecision\" = @LowerTolerancePrecision, \"UpperTolerancePrecision\" = @UpperTolerancePrecision, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"Decimal4\" = @Decimal4, \"Decimal5\" = @Decimal5, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"String1\" = @String1, \"String2\" = @String2, \"Int6\" = @Int6, \"Int7\" = @Int7, \"Int8\" = @Int8, \"Bool1\" = @Bool1, \"Int9\" = @Int9, \"Int10\" = @Int10 WHERE \"EntityId\" = @EntityId";

                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@MethodId"]).Value = (object)item.MethodId;
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
                ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = (object)item.SortOrder;
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                _commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Status"]).Value = (object)item.Status;
                _commandFactory.AddParameter(cmd, "@ItemType", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@ItemType"]).Value = (object)item.ItemType;
                _commandFactory.AddParameter(cmd, "@ResultIdValue1", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue1"]).Value = (object)item.ResultIdValue1 ?? DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue2", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue2"]).Value = (object)item.ResultIdValue2 ?? DBNull.Value;
                _commandFactory.AddParameter(cmd, "@ResultIdValue3", DbType.String);
                ((IDataParameter)cmd.Parameters["@ResultIdValue3"]).Value = (object)item.ResultIdValue3 ?? DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeight", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@TargetWeightUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@DisplayUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@DisplayUnit"]).Value = (object)item.DisplayUnit;
                _commandFactory.AddParameter(cmd, "@TargetWeightPrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerance", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperToleranceUnit", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@LowerTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@UpperTolerancePrecision", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal4", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Decimal5", DbType.Decimal);
                ((IDataParameter)cmd.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                ((IDataParameter)cmd.Parameters["@String1"]).Value = (object)item.String1 ?? DBNull.Value;
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                ((IDataParameter)cmd.Parameters["@String2"]).Value = (object)item.String2 ?? DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int7"]).Value = item.Int7.HasValue ? (object)item.Int7 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int8"]).Value = item.Int8.HasValue ? (object)item.Int8 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                ((IDataParameter)cmd.Parameters["@Bool1"]).Value = item.Bool1.HasValue ? (object)item.Bool1 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int9"]).Value = item.Int9.HasValue ? (object)item.Int9 : DBNull.Value;
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Int32);
                ((IDataParameter)cmd.Parameters["@Int10"]).Value = item.Int10.HasValue ? (object)item.Int10 : DBNull.Value;

                int rowsAffected = cmd.ExecuteNonQuery();
                if (rowsAffected == 0)
                {
                    Create(item);
                }
                else if (rowsAffected != 1)
                {
                    throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<ItemTemplateEntity> items)
        {
            if (!items.Any())
            {
                return;
            }

            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "UPDATE \"ItemTemplateEntity\" SET \"MethodId\" = @MethodId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Status\" = @Status, \"ItemType\" = @ItemType, \"ResultIdValue1\" = @ResultIdValue1, \"ResultIdValue2\" = @ResultIdValue2, \"ResultIdValue3\" = @ResultIdValue3, \"TargetWeight\" = @TargetWeight, \"TargetWeightUnit\" = @TargetWeightUnit, \"DisplayUnit\" = @DisplayUnit, \"TargetWeightPrecision\" = @TargetWeightPrecision, \"LowerTolerance\" = @LowerTolerance, \"UpperTolerance\" = @UpperTolerance, \"LowerToleranceUnit\" = @LowerToleranceUnit, \"UpperToleranceUnit\" = @UpperToleranceUnit, \"LowerTolerancePrecision\" = @LowerTolerancePrecision, \"UpperTolerancePrecision\" = @UpperTolerancePrecision, \"Decimal1\" = @Decimal1, \"Decimal2\" = @Decimal2, \"Decimal3\" = @Decimal3, \"Decimal4\" = @Decimal4, \"Decimal5\" = @Decimal5, \"Int1\" = @Int1, \"Int2\" = @Int2, \"Int3\" = @Int3, \"Int4\" = @Int4, \"Int5\" = @Int5, \"String1\" = @String1, \"String2\" = @String2, \"Int6\" = @Int6, \"Int7\" = @Int7, \"Int8\" = @Int8, \"Bool1\" = @Bool1, \"Int9\" = @Int9, \"Int10\" = @Int10 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(cmd, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(cmd, "@MethodId", DbType.Int64);
                _commandFactory.AddParameter(cmd, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(cmd, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(cmd, "@Status", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@ItemType", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@ResultIdValue1", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdValue2", DbType.String);
                _commandFactory.AddParameter(cmd, "@ResultIdValue3", DbType.String);
                _commandFactory.AddParameter(cmd, "@TargetWeight", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@TargetWeightUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@DisplayUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@TargetWeightPrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@LowerTolerance", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@UpperTolerance", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@LowerToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@UpperToleranceUnit", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@LowerTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@UpperTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Decimal1", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal2", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal3", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal4", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Decimal5", DbType.Decimal);
                _commandFactory.AddParameter(cmd, "@Int1", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int2", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int3", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int4", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int5", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@String1", DbType.String);
                _commandFactory.AddParameter(cmd, "@String2", DbType.String);
                _commandFactory.AddParameter(cmd, "@Int6", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int7", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int8", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Bool1", DbType.Boolean);
                _commandFactory.AddParameter(cmd, "@Int9", DbType.Int32);
                _commandFactory.AddParameter(cmd, "@Int10", DbType.Int32);
                cmd.Prepare();

                foreach (ItemTemplateEntity item in items)
                {
                    ((IDataParameter)cmd.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@MethodId"]).Value = (object)item.MethodId;
                    ((IDataParameter)cmd.Parameters["@SortOrder"]).Value = (object)item.SortOrder;
                    ((IDataParameter)cmd.Parameters["@CreatedAt"]).Value = (object)item.CreatedAt;
                    ((IDataParameter)cmd.Parameters["@Status"]).Value = (object)item.Status;
                    ((IDataParameter)cmd.Parameters["@ItemType"]).Value = (object)item.ItemType;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue1"]).Value = (object)item.ResultIdValue1 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue2"]).Value = (object)item.ResultIdValue2 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@ResultIdValue3"]).Value = (object)item.ResultIdValue3 ?? DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@TargetWeight"]).Value = item.TargetWeight.HasValue ? (object)item.TargetWeight : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@TargetWeightUnit"]).Value = item.TargetWeightUnit.HasValue ? (object)item.TargetWeightUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@DisplayUnit"]).Value = (object)item.DisplayUnit;
                    ((IDataParameter)cmd.Parameters["@TargetWeightPrecision"]).Value = item.TargetWeightPrecision.HasValue ? (object)item.TargetWeightPrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerTolerance"]).Value = item.LowerTolerance.HasValue ? (object)item.LowerTolerance : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperTolerance"]).Value = item.UpperTolerance.HasValue ? (object)item.UpperTolerance : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerToleranceUnit"]).Value = item.LowerToleranceUnit.HasValue ? (object)item.LowerToleranceUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperToleranceUnit"]).Value = item.UpperToleranceUnit.HasValue ? (object)item.UpperToleranceUnit : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@LowerTolerancePrecision"]).Value = item.LowerTolerancePrecision.HasValue ? (object)item.LowerTolerancePrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@UpperTolerancePrecision"]).Value = item.UpperTolerancePrecision.HasValue ? (object)item.UpperTolerancePrecision : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal1"]).Value = item.Decimal1.HasValue ? (object)item.Decimal1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal2"]).Value = item.Decimal2.HasValue ? (object)item.Decimal2 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal3"]).Value = item.Decimal3.HasValue ? (object)item.Decimal3 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal4"]).Value = item.Decimal4.HasValue ? (object)item.Decimal4 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Decimal5"]).Value = item.Decimal5.HasValue ? (object)item.Decimal5 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int1"]).Value = item.Int1.HasValue ? (object)item.Int1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int2"]).Value = item.Int2.HasValue ? (object)item.Int2 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int3"]).Value = item.Int3.HasValue ? (object)item.Int3 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int4"]).Value = item.Int4.HasValue ? (object)item.Int4 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int5"]).Value = item.Int5.HasValue ? (object)item.Int5 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@String1"]).Value = item.String1 ?? (object)DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@String2"]).Value = item.String2 ?? (object)DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int6"]).Value = item.Int6.HasValue ? (object)item.Int6 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int7"]).Value = item.Int7.HasValue ? (object)item.Int7 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int8"]).Value = item.Int8.HasValue ? (object)item.Int8 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Bool1"]).Value = item.Bool1.HasValue ? (object)item.Bool1 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int9"]).Value = item.Int9.HasValue ? (object)item.Int9 : DBNull.Value;
                    ((IDataParameter)cmd.Parameters["@Int10"]).Value = item.Int10.HasValue ? (object)item.Int10 : DBNull.Value;

                    int rowsAffected = cmd.ExecuteNonQuery();
                    if (rowsAffected == 0)
                    {
                        Create(item);
                    }
                    else if (rowsAffected != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowsAffected));
                    }
                }
            }
        }

        #endregion

        #region SAVE

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(ItemTemplateEntity item)
        {
            if (item.IsNew)
            {
                Create(item);
            }
            else
            {
                Update(item);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<ItemTemplateEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        #endregion

        #region COUNT

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// Counts the number of items.
        /// </summary>
        /// <returns>The number of items.</returns>
        public int Count()
        {
            using (IDbCommand cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = "SELECT COUNT(*) FROM \"ItemTemplateEntity\"";

                // NOTE: Casting directly from Int64 to Int32 always results in 'InvalidCastException: Specified cast is not valid.'
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        #endregion

        private static readonly string ItemTemplateName = typeof(ItemTemplateEntity).Name;
        private static readonly string MethodName = typeof(MethodEntity).Name;

        public int DeleteByMethodGroup(long methodGroup)
        {
            int ret;

            using (var cmd = _commandFactory.CreateCommand())
            {
                cmd.CommandText = $"DELETE FROM \"{ItemTemplateName}\" " +
                                    $"WHERE (\"MethodId\" IN (" +
                                        $"SELECT \"EntityId\" FROM \"{MethodName}\" WHERE (\"MethodGroup\" = @MethodGroup)" +
                                        "));";
                ((IDataParameter) _commandFactory.AddParameter(cmd, "@MethodGroup", DbType.Int64)).Value = methodGroup;

                ret = cmd.ExecuteNonQuery();
            }

            return ret;
        }
    }
}
