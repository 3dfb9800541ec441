namespace PRIRONOR.DaVinci.Database
{
	using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
	using PRIRONOR.Spectra.Database;
	using PRIRONOR.Spectra.BaseFramework;
	
    /// <summary>
    /// This class is a data repository implementation for <see cref="CalibrationEntity"/>.
    /// </summary>
    public class CalibrationEntityRepository: ICalibrationEntityRepository, IRepository<CalibrationEntity>
    {
		#region Repository

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

		/// <summary>
		/// This parameter-less constructor is not available.
		/// </summary>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		private CalibrationEntityRepository()
		{

		}

        /// <summary>
        /// This constructor is for manual instantiation.
        /// </summary>
        /// <param name="commandFactory">Provides commands to database.</param>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CalibrationEntityRepository(ICommandFactory commandFactory)
		{
            _commandFactory = commandFactory.ThrowIfNull("commandFactory");		    
		}

		#endregion Repository

		#region Read


		/// <summary>
		/// Returns all <see cref="CalibrationEntity"/> entities from the database as list.
		/// </summary>
		/// <returns>List of <see cref="CalibrationEntity"/> entities.</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CalibrationEntity> ToList()
		{
            var result = new List<CalibrationEntity>();


            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"CalibrationEntity\"";

                ExecuteReader(command, result);
            }

            return result;
        }

		/// <summary>
		/// Returns all <see cref="CalibrationEntity"/> entities from the database as array.
		/// </summary>
		/// <returns>Returns an array containing all <see cref="CalibrationEntity"/> elements.</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CalibrationEntity[] ToArray()
		{
            var enumerable = ToList();

            return enumerable.ToArray();
        }

		/// <summary>
		/// Returns all <see cref="CalibrationEntity"/> entities from the database as list.
		/// </summary>
		/// <returns>List of maximal <param name="count"></param> <see cref="CalibrationEntity"/> entities.</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public ICollection<CalibrationEntity> ToList(int count)
		{
            var result = new List<CalibrationEntity>();


            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"CalibrationEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);

                ExecuteReader(command, result);
            }

            return result;
        }

		/// <summary>
		/// Returns all <see cref="CalibrationEntity"/> entities from the database as array.
		/// </summary>
		/// <returns>Returns an array containing maximal <param name="count"></param> <see cref="CalibrationEntity"/> elements.</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public CalibrationEntity[] ToArray(int count)
		{
            var enumerable = ToList(count);

            return enumerable.ToArray();
        }

       /// <summary>
        /// Returns all <see cref="CalibrationEntity"/> entities from the database as list.
        /// </summary>
        /// <returns>List of found <see cref="CalibrationEntity"/> entities.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CalibrationEntity> SelectByEntityId(long? EntityId)
        {
            var result = new List<CalibrationEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CalibrationEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                    command.CommandText = "SELECT * FROM \"CalibrationEntity\" WHERE \"EntityId\" IS NULL";
                ExecuteReader(command, result);
            }

            return result;
        }

       /// <summary>
        /// Returns all <see cref="CalibrationEntity"/> entities from the database as list.
        /// </summary>
        /// <returns>List of found <see cref="CalibrationEntity"/> entities.</returns>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<CalibrationEntity> SelectByEntityId(long? EntityId, int count)
        {
            var result = new List<CalibrationEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                if (EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"CalibrationEntity\" WHERE \"EntityId\"=@EntityId " + 
                        string.Format("ORDER BY \"EntityId\" LIMIT({0})",count);
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                    command.CommandText = "SELECT * FROM \"CalibrationEntity\" WHERE \"EntityId\" IS NULL " +
                        string.Format("ORDER BY \"EntityId\" LIMIT({0})", count);
                ExecuteReader(command, result);
            }

            return result;
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<CalibrationEntity> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var calibrationEntity = new CalibrationEntity
                    			{
									EntityId = Convert.ToInt64(reader["EntityId"]),
									SortOrder = Convert.ToInt64(reader["SortOrder"]),
									CreatedAt = (DateTime)reader["CreatedAt"],
									Type = Convert.ToInt32(reader["Type"]),
									CertificateId = reader.IsDBNull(reader.GetOrdinal("CertificateId")) ? null : reader["CertificateId"] as string,
									Description = reader.IsDBNull(reader.GetOrdinal("Description")) ? null : reader["Description"] as string,
									CalibrationDate = reader.IsDBNull(reader.GetOrdinal("CalibrationDate")) ? null : (DateTime?)reader["CalibrationDate"],
									NextCalibration = reader.IsDBNull(reader.GetOrdinal("NextCalibration")) ? null : (DateTime?)reader["NextCalibration"],
									Offset = reader.IsDBNull(reader.GetOrdinal("Offset")) ? null : (decimal?)reader["Offset"],
									Slope = reader.IsDBNull(reader.GetOrdinal("Slope")) ? null : (decimal?)reader["Slope"],
									EnvironmentMode = Convert.ToInt32(reader["EnvironmentMode"]),
									WeighingMode = Convert.ToInt32(reader["WeighingMode"]),
									ValueReleaseMode = Convert.ToInt32(reader["ValueReleaseMode"]),
									Readability = Convert.ToInt32(reader["Readability"]),
									ZeroDriftCompensation = (bool)reader["ZeroDriftCompensation"],
									Validity = reader.IsDBNull(reader.GetOrdinal("Validity")) ? null : (int?)Convert.ToInt32(reader["Validity"]),
								};

                    list.Add(calibrationEntity);
                }
            }
        }

        #endregion Read

        #region Create


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(CalibrationEntity item)
        {
            item.EntityId =  Create( new long?(item.SortOrder), new DateTime?(item.CreatedAt), new int?(item.Type), item.CertificateId, item.Description, item.CalibrationDate, item.NextCalibration, item.Offset, item.Slope, new int?(item.EnvironmentMode), new int?(item.WeighingMode), new int?(item.ValueReleaseMode), new int?(item.Readability), new bool?(item.ZeroDriftCompensation), item.Validity);
        }


            /// <summary>
            /// Adds new record to the database, using values of the provided entity.
            /// </summary>
            /// <param name="SortOrder"></param>
            /// <param name="CreatedAt"></param>
            /// <param name="Type"></param>
            /// <param name="CertificateId"></param>
            /// <param name="Description"></param>
            /// <param name="CalibrationDate"></param>
            /// <param name="NextCalibration"></param>
            /// <param name="Offset"></param>
            /// <param name="Slope"></param>
            /// <param name="EnvironmentMode"></param>
            /// <param name="WeighingMode"></param>
            /// <param name="ValueReleaseMode"></param>
            /// <param name="Readability"></param>
            /// <param name="ZeroDriftCompensation"></param>
            /// <param name="Validity"></param>
            [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public long? Create(long? SortOrder, DateTime? CreatedAt, int? Type, string CertificateId, string Description, DateTime? CalibrationDate, DateTime? NextCalibration, decimal? Offset, decimal? Slope, int? EnvironmentMode, int? WeighingMode, int? ValueReleaseMode, int? Readability, bool? ZeroDriftCompensation, int? Validity)
            {
                if (CertificateId != null && CertificateId.Length > 32)
                {
	                    throw new ArgumentException("Max length for CertificateId is 32");
                }
                if (Description != null && Description.Length > 256)
                {
	                    throw new ArgumentException("Max length for Description is 256");
                }
                
                
                long? result;
                using (var command = _commandFactory.CreateCommand())
                {
                    command.CommandText = "INSERT INTO \"CalibrationEntity\" (\"SortOrder\", \"CreatedAt\", \"Type\", \"CertificateId\", \"Description\", \"CalibrationDate\", \"NextCalibration\", \"Offset\", \"Slope\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"Validity\") " + 
						" VALUES (@SortOrder, @CreatedAt, @Type, @CertificateId, @Description, @CalibrationDate, @NextCalibration, @Offset, @Slope, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @Validity)";
                    
					_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? SortOrder : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? CreatedAt : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Type", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Type"]).Value = Type.HasValue ? Type : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                    ((IDataParameter)command.Parameters["@CertificateId"]).Value = CertificateId == null ? DBNull.Value :  (object)CertificateId;

                    _commandFactory.AddParameter(command, "@Description", DbType.String);
                    ((IDataParameter)command.Parameters["@Description"]).Value = Description == null ? DBNull.Value :  (object)Description;

                    _commandFactory.AddParameter(command, "@CalibrationDate", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@CalibrationDate"]).Value = CalibrationDate.HasValue ? CalibrationDate : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@NextCalibration", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@NextCalibration"]).Value = NextCalibration.HasValue ? NextCalibration : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Offset", DbType.Decimal);
                    ((IDataParameter)command.Parameters["@Offset"]).Value = Offset.HasValue ? Offset : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Slope", DbType.Decimal);
                    ((IDataParameter)command.Parameters["@Slope"]).Value = Slope.HasValue ? Slope : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = EnvironmentMode.HasValue ? EnvironmentMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@WeighingMode"]).Value = WeighingMode.HasValue ? WeighingMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = ValueReleaseMode.HasValue ? ValueReleaseMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Readability"]).Value = Readability.HasValue ? Readability : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                    ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = ZeroDriftCompensation.HasValue ? ZeroDriftCompensation : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Validity", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Validity"]).Value = Validity.HasValue ? Validity : (object) DBNull.Value;
                    
                    command.ExecuteNonQuery();

                    result = _commandFactory.LastInsertRowId;
                }

                return result;
            }

        
            /// <summary>
            /// Adds new record to the database, using values of the provided entity.
            /// </summary>
            /// <param name="EntityId"></param>
            /// <param name="SortOrder"></param>
            /// <param name="CreatedAt"></param>
            /// <param name="Type"></param>
            /// <param name="CertificateId"></param>
            /// <param name="Description"></param>
            /// <param name="CalibrationDate"></param>
            /// <param name="NextCalibration"></param>
            /// <param name="Offset"></param>
            /// <param name="Slope"></param>
            /// <param name="EnvironmentMode"></param>
            /// <param name="WeighingMode"></param>
            /// <param name="ValueReleaseMode"></param>
            /// <param name="Readability"></param>
            /// <param name="ZeroDriftCompensation"></param>
            /// <param name="Validity"></param>
            [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public void Create(long? EntityId, long? SortOrder, DateTime? CreatedAt, int? Type, string CertificateId, string Description, DateTime? CalibrationDate, DateTime? NextCalibration, decimal? Offset, decimal? Slope, int? EnvironmentMode, int? WeighingMode, int? ValueReleaseMode, int? Readability, bool? ZeroDriftCompensation, int? Validity)
            {
                if (CertificateId != null && CertificateId.Length > 32)
                {
	                    throw new ArgumentException("Max length for CertificateId is 32");
                }
                if (Description != null && Description.Length > 256)
                {
	                    throw new ArgumentException("Max length for Description is 256");
                }
                
                using (var command = _commandFactory.CreateCommand())
                {
                    command.CommandText = "INSERT INTO \"CalibrationEntity\" (\"EntityId\", \"SortOrder\", \"CreatedAt\", \"Type\", \"CertificateId\", \"Description\", \"CalibrationDate\", \"NextCalibration\", \"Offset\", \"Slope\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"Validity\") " + 
						" VALUES (@EntityId, @SortOrder, @CreatedAt, @Type, @CertificateId, @Description, @CalibrationDate, @NextCalibration, @Offset, @Slope, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @Validity)";
                    
					_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId.HasValue ? EntityId : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? SortOrder : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? CreatedAt : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Type", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Type"]).Value = Type.HasValue ? Type : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                    ((IDataParameter)command.Parameters["@CertificateId"]).Value = CertificateId == null ? DBNull.Value :  (object)CertificateId;

                    _commandFactory.AddParameter(command, "@Description", DbType.String);
                    ((IDataParameter)command.Parameters["@Description"]).Value = Description == null ? DBNull.Value :  (object)Description;

                    _commandFactory.AddParameter(command, "@CalibrationDate", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@CalibrationDate"]).Value = CalibrationDate.HasValue ? CalibrationDate : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@NextCalibration", DbType.DateTime);
                    ((IDataParameter)command.Parameters["@NextCalibration"]).Value = NextCalibration.HasValue ? NextCalibration : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Offset", DbType.Decimal);
                    ((IDataParameter)command.Parameters["@Offset"]).Value = Offset.HasValue ? Offset : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Slope", DbType.Decimal);
                    ((IDataParameter)command.Parameters["@Slope"]).Value = Slope.HasValue ? Slope : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = EnvironmentMode.HasValue ? EnvironmentMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@WeighingMode"]).Value = WeighingMode.HasValue ? WeighingMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                    ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = ValueReleaseMode.HasValue ? ValueReleaseMode : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Readability"]).Value = Readability.HasValue ? Readability : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                    ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = ZeroDriftCompensation.HasValue ? ZeroDriftCompensation : (object) DBNull.Value;

                    _commandFactory.AddParameter(command, "@Validity", DbType.Int32);
                    ((IDataParameter)command.Parameters["@Validity"]).Value = Validity.HasValue ? Validity : (object) DBNull.Value;
                    
                    command.ExecuteNonQuery();
                }
            }
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<CalibrationEntity> items)
        {
            if (!items.Any())
                return;
            
            using (var command = _commandFactory.CreateCommand())
            {
                foreach (var item in items)
                {
                    if (item.CertificateId != null && item.CertificateId.Length > 32)
                    {
                        throw new ArgumentException("Max length for CertificateId is 32");
                    }
                    if (item.Description != null && item.Description.Length > 256)
                    {
                        throw new ArgumentException("Max length for Description is 256");
                    }
                }
                
                command.Parameters.Clear();
                
                command.CommandText = "INSERT INTO \"CalibrationEntity\" (\"SortOrder\", \"CreatedAt\", \"Type\", \"CertificateId\", \"Description\", \"CalibrationDate\", \"NextCalibration\", \"Offset\", \"Slope\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"Validity\") "+
					"VALUES (@SortOrder, @CreatedAt, @Type, @CertificateId, @Description, @CalibrationDate, @NextCalibration, @Offset, @Slope, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @Validity)";
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Type", DbType.Int32);
                _commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                _commandFactory.AddParameter(command, "@Description", DbType.String);
                _commandFactory.AddParameter(command, "@CalibrationDate", DbType.DateTime);
                _commandFactory.AddParameter(command, "@NextCalibration", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Offset", DbType.Decimal);
                _commandFactory.AddParameter(command, "@Slope", DbType.Decimal);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@Validity", DbType.Int32);
                
                foreach (var item in items)
                {

                    ((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
                    ((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
                    ((IDataParameter)command.Parameters["@Type"]).Value = item.Type;
                    ((IDataParameter)command.Parameters["@CertificateId"]).Value = item.CertificateId == null ? DBNull.Value :  (object)item.CertificateId;
                    ((IDataParameter)command.Parameters["@Description"]).Value = item.Description == null ? DBNull.Value :  (object)item.Description;
                    ((IDataParameter)command.Parameters["@CalibrationDate"]).Value = item.CalibrationDate.HasValue ? item.CalibrationDate : (object) DBNull.Value;
                    ((IDataParameter)command.Parameters["@NextCalibration"]).Value = item.NextCalibration.HasValue ? item.NextCalibration : (object) DBNull.Value;
                    ((IDataParameter)command.Parameters["@Offset"]).Value = item.Offset.HasValue ? item.Offset : (object) DBNull.Value;
                    ((IDataParameter)command.Parameters["@Slope"]).Value = item.Slope.HasValue ? item.Slope : (object) DBNull.Value;
                    ((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = item.EnvironmentMode;
                    ((IDataParameter)command.Parameters["@WeighingMode"]).Value = item.WeighingMode;
                    ((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = item.ValueReleaseMode;
                    ((IDataParameter)command.Parameters["@Readability"]).Value = item.Readability;
                    ((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = item.ZeroDriftCompensation;
                    ((IDataParameter)command.Parameters["@Validity"]).Value = item.Validity.HasValue ? item.Validity : (object) DBNull.Value;


                    command.ExecuteNonQuery();

                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

            #endregion Create


        #region Delete


        /// <summary>
        /// Deletes <paramref name="item"/> from database.
        /// </summary>
        /// <param name="item">Item to delete.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(CalibrationEntity item)
        {
            if (item.IsNew) throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CalibrationEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object) DBNull.Value;
                
                command.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Deletes all <paramref name="items"/> from database.
        /// </summary>
        /// <param name="items">Items to delete.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<CalibrationEntity> items)
        {
            if (!items.Any())
                return;
            
            if (items.Any(i => i.IsNew))
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CalibrationEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                
                foreach (var item in items)
                {
                    ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object) DBNull.Value;
                    
                    command.ExecuteNonQuery();
                }
            }
        }
        
        /// <summary>
        /// Deletes all <see cref="CalibrationEntity" /> from database that have the same <see cref="CalibrationEntity.EntityId" /> as the passed one.
        /// </summary>
        /// <param name="EntityId">Value for the field of that type.</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CalibrationEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }
        
        /// <summary>
        /// Deletes all the rows from database table
        /// </summary>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"CalibrationEntity\"";

                return command.ExecuteNonQuery();
            }
        }
        
        #endregion Delete

        #region Update


        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(CalibrationEntity item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"CalibrationEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Type\" = @Type, \"CertificateId\" = @CertificateId, \"Description\" = @Description, \"CalibrationDate\" = @CalibrationDate, \"NextCalibration\" = @NextCalibration, \"Offset\" = @Offset, \"Slope\" = @Slope, \"EnvironmentMode\" = @EnvironmentMode, \"WeighingMode\" = @WeighingMode, \"ValueReleaseMode\" = @ValueReleaseMode, \"Readability\" = @Readability, \"ZeroDriftCompensation\" = @ZeroDriftCompensation, \"Validity\" = @Validity WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                ((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object) DBNull.Value;

				_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
				((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;

				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;

				_commandFactory.AddParameter(command, "@Type", DbType.Int32);
				((IDataParameter)command.Parameters["@Type"]).Value = item.Type;

				_commandFactory.AddParameter(command, "@CertificateId", DbType.String);
                ((IDataParameter)command.Parameters["@CertificateId"]).Value = item.CertificateId == null ? DBNull.Value :  (object)item.CertificateId;

				_commandFactory.AddParameter(command, "@Description", DbType.String);
                ((IDataParameter)command.Parameters["@Description"]).Value = item.Description == null ? DBNull.Value :  (object)item.Description;

				_commandFactory.AddParameter(command, "@CalibrationDate", DbType.DateTime);
				((IDataParameter)command.Parameters["@CalibrationDate"]).Value = item.CalibrationDate.HasValue ? item.CalibrationDate : (object) DBNull.Value;

				_commandFactory.AddParameter(command, "@NextCalibration", DbType.DateTime);
				((IDataParameter)command.Parameters["@NextCalibration"]).Value = item.NextCalibration.HasValue ? item.NextCalibration : (object) DBNull.Value;

				_commandFactory.AddParameter(command, "@Offset", DbType.Decimal);
				((IDataParameter)command.Parameters["@Offset"]).Value = item.Offset.HasValue ? item.Offset : (object) DBNull.Value;

				_commandFactory.AddParameter(command, "@Slope", DbType.Decimal);
				((IDataParameter)command.Parameters["@Slope"]).Value = item.Slope.HasValue ? item.Slope : (object) DBNull.Value;

				_commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
				((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = item.EnvironmentMode;

				_commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
				((IDataParameter)command.Parameters["@WeighingMode"]).Value = item.WeighingMode;

				_commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
				((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = item.ValueReleaseMode;

				_commandFactory.AddParameter(command, "@Readability", DbType.Int32);
				((IDataParameter)command.Parameters["@Readability"]).Value = item.Readability;

				_commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
				((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = item.ZeroDriftCompensation;

				_commandFactory.AddParameter(command, "@Validity", DbType.Int32);
				((IDataParameter)command.Parameters["@Validity"]).Value = item.Validity.HasValue ? item.Validity : (object) DBNull.Value;
                var result = command.ExecuteNonQuery();
                if (result == 0)
                    Create(item);
                else if (result != 1) 
                    throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
            }
        }
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<CalibrationEntity> items)
        {
            if (!items.Any())
                return;
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "UPDATE \"CalibrationEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Type\" = @Type, \"CertificateId\" = @CertificateId, \"Description\" = @Description, \"CalibrationDate\" = @CalibrationDate, \"NextCalibration\" = @NextCalibration, \"Offset\" = @Offset, \"Slope\" = @Slope, \"EnvironmentMode\" = @EnvironmentMode, \"WeighingMode\" = @WeighingMode, \"ValueReleaseMode\" = @ValueReleaseMode, \"Readability\" = @Readability, \"ZeroDriftCompensation\" = @ZeroDriftCompensation, \"Validity\" = @Validity WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				_commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@Type", DbType.Int32);
				_commandFactory.AddParameter(command, "@CertificateId", DbType.String);
				_commandFactory.AddParameter(command, "@Description", DbType.String);
				_commandFactory.AddParameter(command, "@CalibrationDate", DbType.DateTime);
				_commandFactory.AddParameter(command, "@NextCalibration", DbType.DateTime);
				_commandFactory.AddParameter(command, "@Offset", DbType.Decimal);
				_commandFactory.AddParameter(command, "@Slope", DbType.Decimal);
				_commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
				_commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
				_commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
				_commandFactory.AddParameter(command, "@Readability", DbType.Int32);
				_commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
				_commandFactory.AddParameter(command, "@Validity", DbType.Int32);
				
				command.Prepare();
				
				foreach (var item in items)
                {
                    
					((IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? item.EntityId : (object) DBNull.Value;
					((IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
					((IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
					((IDataParameter)command.Parameters["@Type"]).Value = item.Type;
					((IDataParameter)command.Parameters["@CertificateId"]).Value = item.CertificateId == null ? DBNull.Value :  (object)item.CertificateId;
					((IDataParameter)command.Parameters["@Description"]).Value = item.Description == null ? DBNull.Value :  (object)item.Description;
					((IDataParameter)command.Parameters["@CalibrationDate"]).Value = item.CalibrationDate.HasValue ? item.CalibrationDate : (object) DBNull.Value;
					((IDataParameter)command.Parameters["@NextCalibration"]).Value = item.NextCalibration.HasValue ? item.NextCalibration : (object) DBNull.Value;
					((IDataParameter)command.Parameters["@Offset"]).Value = item.Offset.HasValue ? item.Offset : (object) DBNull.Value;
					((IDataParameter)command.Parameters["@Slope"]).Value = item.Slope.HasValue ? item.Slope : (object) DBNull.Value;
					((IDataParameter)command.Parameters["@EnvironmentMode"]).Value = item.EnvironmentMode;
					((IDataParameter)command.Parameters["@WeighingMode"]).Value = item.WeighingMode;
					((IDataParameter)command.Parameters["@ValueReleaseMode"]).Value = item.ValueReleaseMode;
					((IDataParameter)command.Parameters["@Readability"]).Value = item.Readability;
					((IDataParameter)command.Parameters["@ZeroDriftCompensation"]).Value = item.ZeroDriftCompensation;
					((IDataParameter)command.Parameters["@Validity"]).Value = item.Validity.HasValue ? item.Validity : (object) DBNull.Value;
                    var result = command.ExecuteNonQuery();
                    if (result == 0)
                    	Create(item);
                    else if (result != 1) 
                        throw new ArgumentOutOfRangeException("item", string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", result));
				}
            }
        }

        /// <summary>
        /// Adds new item to database or updates the existing one.
        /// </summary>
        /// <param name="item"></param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(CalibrationEntity item)
        {
            if (item.IsNew)
                Create(item);
            else
                Update(item);
        }

        /// <summary>
        /// Adds new items to database and updates the existing ones.
        /// </summary>
        /// <param name="items">Items to save</param>
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<CalibrationEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        #endregion Update


        #region Autogenerated


		/// <summary>
		/// Returns number of rows in the table.
		/// </summary>
		/// <returns>Number of rows in the table</returns>
		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public int Count()
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "SELECT COUNT(*) FROM \"CalibrationEntity\"";

				return Convert.ToInt32(command.ExecuteScalar());
			}
		}

        #endregion Autogenerated
    }
}
