namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.Spectra.Database;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Provides the methods for ToleranceProfileEntity records in the database
    /// </summary>
    public class ToleranceProfileEntityRepository : IToleranceProfileEntityRepository, IRepository<ToleranceProfileEntity>
    {
        #region Declarations and Constructors

        /// <summary>
        /// Provides database access factory
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private ToleranceProfileEntityRepository()
        {
        }

        /// <summary>
        /// Creates a new instance of the ToleranceProfileEntityRepository class
        /// </summary>
        /// <param name="commandFactory">Database access factory</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ToleranceProfileEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = commandFactory.ThrowIfNull("commandFactory");
        }

        #endregion

        #region Select List
        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> ToList()
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\"";

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Gets an array of ToleranceProfileEntity items
        /// </summary>
        /// <returns>Array of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ToleranceProfileEntity[] ToArray()
        {
            var list = ToList();
            return list.ToArray();
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="count">Limits the number of rows returned</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> ToList(int count)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = $"SELECT * FROM \"ToleranceProfileEntity\" ORDER BY \"EntityId\" LIMIT({count}) ";

                ExecuteReader(command, list);
            }

            return list;
        }

        /// <summary>
        /// Gets an array of ToleranceProfileEntity items
        /// </summary>
        /// <param name="count">Limits the number of rows returned</param>
        /// <returns>Array of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ToleranceProfileEntity[] ToArray(int count)
        {
            var list = ToList(count);
            return list.ToArray();
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="EntityId">Internal Entity that has been synchronized with server; necessary for referencing and matching correct clients of user\rest api and server</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByEntityId(long? EntityId)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"EntityId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="CalibrationId">Links this consumer to a specific calibration (the one it is shown in to users)</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByCalibrationId(long? CalibrationId)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(CalibrationId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"CalibrationId\"=@CalibrationId";
                    _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                    command.Parameters["@CalibrationId"].Value = CalibrationId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"CalibrationId\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="Name">The name of this entity</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByName(String Name)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(Name != null)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"Name\"=@Name";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    command.Parameters["@Name"].Value = Name;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"Name\" IS NULL";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        // Select Top queries

        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="EntityId">Internal Entity that has been synchronized with server; necessary for referencing and matching correct clients of user\rest api and server</param>
        /// <param name="count">Limits the number of rows returned</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByEntityId(long? EntityId, int count)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(EntityId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"EntityId\"=@EntityId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"EntityId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="CalibrationId">Links this consumer to a specific calibration (the one it is shown in to users)</param>
        /// <param name="count">Limits the number of rows returned</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByCalibrationId(long? CalibrationId, int count)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(CalibrationId.HasValue)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"CalibrationId\"=@CalibrationId ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                    command.Parameters["@CalibrationId"].Value = CalibrationId;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"CalibrationId\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        /// <summary>
        /// Gets a list of ToleranceProfileEntity items
        /// </summary>
        /// <param name="Name">The name of this entity</param>
        /// <param name="count">Limits the number of rows returned</param>
        /// <returns>List of ToleranceProfileEntity items, or an empty list if nothing matched</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<ToleranceProfileEntity> SelectByName(String Name, int count)
        {
            List<ToleranceProfileEntity> list = new List<ToleranceProfileEntity>();

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                if(Name != null)
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"Name\"=@Name ORDER BY \"EntityId\" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    command.Parameters["@Name"].Value = Name;
                }
                else
                {
                    command.CommandText = "SELECT * FROM \"ToleranceProfileEntity\" WHERE \"Name\" IS NULL ORDER BY \"EntityId\" LIMIT(" + count + ")";
                }

                ExecuteReader(command, list);
            }

            return list;
        }


        /// <summary>
        /// Executes a read command
        /// </summary>
        /// <param name="command">The command</param>
        /// <param name="list">The list to be filled</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<ToleranceProfileEntity> list)
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    ToleranceProfileEntity item = new ToleranceProfileEntity
                    {
						EntityId = Convert.ToInt64(reader["EntityId"]),
						CalibrationId = reader.IsDBNull(reader.GetOrdinal("CalibrationId")) ? (long?)null : Convert.ToInt64(reader["CalibrationId"]),
						SortOrder = Convert.ToInt64(reader["SortOrder"]),
						CreatedAt = (System.DateTime)reader["CreatedAt"],
						Name = reader["Name"] as string,
						ExternalId = (Guid?)(reader.IsDBNull(reader.GetOrdinal("ExternalId")) ? null : reader["ExternalId"]),
						ModificationId = (Guid?)(reader.IsDBNull(reader.GetOrdinal("ModificationId")) ? null : reader["ModificationId"]),
						IndicatorColor = reader.IsDBNull(reader.GetOrdinal("IndicatorColor")) ? (int?)null : Convert.ToInt32(reader["IndicatorColor"]),
						IndicatorText = (reader.IsDBNull(reader.GetOrdinal("IndicatorText"))) ? null : (reader["IndicatorText"] as string),
						AllowedUnits = Convert.ToInt32(reader["AllowedUnits"]),
						IsDefault = (bool)reader["IsDefault"],
						IsExternalModified = (bool)reader["IsExternalModified"],
						IsGWPTest = (bool)reader["IsGWPTest"],
						EnvironmentMode = Convert.ToInt32(reader["EnvironmentMode"]),
						WeighingMode = Convert.ToInt32(reader["WeighingMode"]),
						ValueReleaseMode = Convert.ToInt32(reader["ValueReleaseMode"]),
						Readability = Convert.ToInt32(reader["Readability"]),
						ZeroDriftCompensation = (bool)reader["ZeroDriftCompensation"],
						MW_Type = Convert.ToInt32(reader["MW_Type"]),
						MW_CertificateId = (reader.IsDBNull(reader.GetOrdinal("MW_CertificateId"))) ? null : (reader["MW_CertificateId"] as string),
						MW_WeighingTolerance = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_WeighingTolerance")) ? null : reader["MW_WeighingTolerance"]),
						MW_WeighingTolerancePrecision = reader.IsDBNull(reader.GetOrdinal("MW_WeighingTolerancePrecision")) ? (int?)null : Convert.ToInt32(reader["MW_WeighingTolerancePrecision"]),
						MW_SafetyFactor = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_SafetyFactor")) ? null : reader["MW_SafetyFactor"]),
						MW_SafetyFactorPrecision = reader.IsDBNull(reader.GetOrdinal("MW_SafetyFactorPrecision")) ? (int?)null : Convert.ToInt32(reader["MW_SafetyFactorPrecision"]),
						MW_ExpansionFactor = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_ExpansionFactor")) ? null : reader["MW_ExpansionFactor"]),
						MW_TareWeight1 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_TareWeight1")) ? null : reader["MW_TareWeight1"]),
						MW_TareWeightPrecision1 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightPrecision1")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightPrecision1"]),
						MW_TareWeightUnit1 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightUnit1")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightUnit1"]),
						MW_SmallestNetWeight1 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeight1")) ? null : reader["MW_SmallestNetWeight1"]),
						MW_SmallestNetWeightPrecision1 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightPrecision1")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightPrecision1"]),
						MW_SmallestNetWeightUnit1 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightUnit1")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightUnit1"]),
						MW_TareWeight2 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_TareWeight2")) ? null : reader["MW_TareWeight2"]),
						MW_TareWeightPrecision2 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightPrecision2")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightPrecision2"]),
						MW_TareWeightUnit2 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightUnit2")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightUnit2"]),
						MW_SmallestNetWeight2 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeight2")) ? null : reader["MW_SmallestNetWeight2"]),
						MW_SmallestNetWeightPrecision2 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightPrecision2")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightPrecision2"]),
						MW_SmallestNetWeightUnit2 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightUnit2")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightUnit2"]),
						MW_TareWeight3 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_TareWeight3")) ? null : reader["MW_TareWeight3"]),
						MW_TareWeightPrecision3 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightPrecision3")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightPrecision3"]),
						MW_TareWeightUnit3 = reader.IsDBNull(reader.GetOrdinal("MW_TareWeightUnit3")) ? (int?)null : Convert.ToInt32(reader["MW_TareWeightUnit3"]),
						MW_SmallestNetWeight3 = (decimal?)(reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeight3")) ? null : reader["MW_SmallestNetWeight3"]),
						MW_SmallestNetWeightPrecision3 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightPrecision3")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightPrecision3"]),
						MW_SmallestNetWeightUnit3 = reader.IsDBNull(reader.GetOrdinal("MW_SmallestNetWeightUnit3")) ? (int?)null : Convert.ToInt32(reader["MW_SmallestNetWeightUnit3"])
                    };

                    list.Add(item);
                }
            }
        }

        #endregion

        #region Create

        /// <summary>
        /// Creates an ToleranceProfileEntity object and inserts it in the database
        /// </summary>
        /// <param name="item">ToleranceProfileEntity object</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(ToleranceProfileEntity item)
        {
            item.EntityId = Create(item.CalibrationId, item.SortOrder, item.CreatedAt, item.Name, item.ExternalId, item.ModificationId, item.IndicatorColor, item.IndicatorText, item.AllowedUnits, item.IsDefault, item.IsExternalModified, item.IsGWPTest, item.EnvironmentMode, item.WeighingMode, item.ValueReleaseMode, item.Readability, item.ZeroDriftCompensation, item.MW_Type, item.MW_CertificateId, item.MW_WeighingTolerance, item.MW_WeighingTolerancePrecision, item.MW_SafetyFactor, item.MW_SafetyFactorPrecision, item.MW_ExpansionFactor, item.MW_TareWeight1, item.MW_TareWeightPrecision1, item.MW_TareWeightUnit1, item.MW_SmallestNetWeight1, item.MW_SmallestNetWeightPrecision1, item.MW_SmallestNetWeightUnit1, item.MW_TareWeight2, item.MW_TareWeightPrecision2, item.MW_TareWeightUnit2, item.MW_SmallestNetWeight2, item.MW_SmallestNetWeightPrecision2, item.MW_SmallestNetWeightUnit2, item.MW_TareWeight3, item.MW_TareWeightPrecision3, item.MW_TareWeightUnit3, item.MW_SmallestNetWeight3, item.MW_SmallestNetWeightPrecision3, item.MW_SmallestNetWeightUnit3);
            
        }

        /// <summary>
        /// Creates an ToleranceProfileEntity object and inserts it in the database
        /// </summary>
        /// <param name="CalibrationId">Links this consumer to a specific calibration (the one it is shown in to users)</param>
        /// <param name="SortOrder">The order for the tolerance profiles, as a weighing result should normally use the first tolerance or its subprofile and only if there is no fitting one, use one of the others</param>
        /// <param name="CreatedAt">Time of creation</param>
        /// <param name="Name">The name of this entity</param>
        /// <param name="ExternalId">First external ID (this will also be used for the version of the original server if not applicable</param>
        /// <param name="ModificationId">First modification ID (same rules as for ExternalId apply)</param>
        /// <param name="IndicatorColor">The indicator color (coded)</param>
        /// <param name="IndicatorText">The indicator text</param>
        /// <param name="AllowedUnits">The allowed units</param>
        /// <param name="IsDefault">True if the tolerance is the default tolerance, otherwise false</param>
        /// <param name="IsExternalModified">True if the values have been externally modified, otherwise false</param>
        /// <param name="IsGWPTest">True if used for GWP testing, otherwise false</param>
        /// <param name="EnvironmentMode">Coded Environment Mode (see ENVIRONMENT_MODE_...)</param>
        /// <param name="WeighingMode">Coded Weighing Mode (see WEIGHING_MODE_...)</param>
        /// <param name="ValueReleaseMode">Coded Value Release Mode (see VALUE_RELEASE_MODE_...)</param>
        /// <param name="Readability">The readability for which tolerances are specified</param>
        /// <param name="ZeroDriftCompensation">True if zero drift compensation is to be used, otherwise false</param>
        /// <param name="MW_Type">0: WeighingTolerancePlus/SafetyFactor, 1: WeighingTolerancePlus/ExpansionFactor, 2: WeighingTolerance/SafetyFactor, 3: WeighingTolerance/ExpansionFactor</param>
        /// <param name="MW_CertificateId">Free text field containing coded info of the measurement uncertainty</param>
        /// <param name="MW_WeighingTolerance">The weighing tolerance</param>
        /// <param name="MW_WeighingTolerancePrecision">The precision of the weighing tolerance</param>
        /// <param name="MW_SafetyFactor">The safety factor</param>
        /// <param name="MW_SafetyFactorPrecision">The precision of the safety factor</param>
        /// <param name="MW_ExpansionFactor">The expansion factor</param>
        /// <param name="MW_TareWeight1">Tare weight 1</param>
        /// <param name="MW_TareWeightPrecision1">Precision of tare weight 1</param>
        /// <param name="MW_TareWeightUnit1">Unit of tare weight 1</param>
        /// <param name="MW_SmallestNetWeight1">Smallest net weight 1</param>
        /// <param name="MW_SmallestNetWeightPrecision1">Precision of smallest net weight 1</param>
        /// <param name="MW_SmallestNetWeightUnit1">Unit of smallest net weight 1</param>
        /// <param name="MW_TareWeight2">Tare weight 2</param>
        /// <param name="MW_TareWeightPrecision2">Precision of tare weight 2</param>
        /// <param name="MW_TareWeightUnit2">Unit of tare weight 2</param>
        /// <param name="MW_SmallestNetWeight2">Smallest net weight 2</param>
        /// <param name="MW_SmallestNetWeightPrecision2">Precision of smallest net weight 2</param>
        /// <param name="MW_SmallestNetWeightUnit2">Unit of smallest net weight 2</param>
        /// <param name="MW_TareWeight3">Tare weight 3</param>
        /// <param name="MW_TareWeightPrecision3">Precision of tare weight 3</param>
        /// <param name="MW_TareWeightUnit3">Unit of tare weight 3</param>
        /// <param name="MW_SmallestNetWeight3">Smallest net weight 3</param>
        /// <param name="MW_SmallestNetWeightPrecision3">Precision of smallest net weight 3</param>
        /// <param name="MW_SmallestNetWeightUnit3">Unit of smallest net weight 3</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? Create(long? CalibrationId, long? SortOrder, System.DateTime? CreatedAt, String Name, Guid? ExternalId, Guid? ModificationId, int? IndicatorColor, String IndicatorText, int? AllowedUnits, bool? IsDefault, bool? IsExternalModified, bool? IsGWPTest, int? EnvironmentMode, int? WeighingMode, int? ValueReleaseMode, int? Readability, bool? ZeroDriftCompensation, int? MW_Type, String MW_CertificateId, decimal? MW_WeighingTolerance, int? MW_WeighingTolerancePrecision, decimal? MW_SafetyFactor, int? MW_SafetyFactorPrecision, decimal? MW_ExpansionFactor, decimal? MW_TareWeight1, int? MW_TareWeightPrecision1, int? MW_TareWeightUnit1, decimal? MW_SmallestNetWeight1, int? MW_SmallestNetWeightPrecision1, int? MW_SmallestNetWeightUnit1, decimal? MW_TareWeight2, int? MW_TareWeightPrecision2, int? MW_TareWeightUnit2, decimal? MW_SmallestNetWeight2, int? MW_SmallestNetWeightPrecision2, int? MW_SmallestNetWeightUnit2, decimal? MW_TareWeight3, int? MW_TareWeightPrecision3, int? MW_TareWeightUnit3, decimal? MW_SmallestNetWeight3, int? MW_SmallestNetWeightPrecision3, int? MW_SmallestNetWeightUnit3)
        {
            if(Name != null && Name.Length > 32)
                throw new ArgumentException("Max length for Name is 32");
            
            if(IndicatorText != null && IndicatorText.Length > 32)
                throw new ArgumentException("Max length for IndicatorText is 32");
            
            if(MW_CertificateId != null && MW_CertificateId.Length > 32)
                throw new ArgumentException("Max length for MW_CertificateId is 32");
            
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
				command.CommandText = "INSERT INTO \"ToleranceProfileEntity\" (\"CalibrationId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"ExternalId\", \"ModificationId\", \"IndicatorColor\", \"IndicatorText\", \"AllowedUnits\", \"IsDefault\", \"IsExternalModified\", \"IsGWPTest\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"MW_Type\", \"MW_CertificateId\", \"MW_WeighingTolerance\", \"MW_WeighingTolerancePrecision\", \"MW_SafetyFactor\", \"MW_SafetyFactorPrecision\", \"MW_ExpansionFactor\", \"MW_TareWeight1\", \"MW_TareWeightPrecision1\", \"MW_TareWeightUnit1\", \"MW_SmallestNetWeight1\", \"MW_SmallestNetWeightPrecision1\", \"MW_SmallestNetWeightUnit1\", \"MW_TareWeight2\", \"MW_TareWeightPrecision2\", \"MW_TareWeightUnit2\", \"MW_SmallestNetWeight2\", \"MW_SmallestNetWeightPrecision2\", \"MW_SmallestNetWeightUnit2\", \"MW_TareWeight3\", \"MW_TareWeightPrecision3\", \"MW_TareWeightUnit3\", \"MW_SmallestNetWeight3\", \"MW_SmallestNetWeightPrecision3\", \"MW_SmallestNetWeightUnit3\") "
				+ " VALUES (@CalibrationId, @SortOrder, @CreatedAt, @Name, @ExternalId, @ModificationId, @IndicatorColor, @IndicatorText, @AllowedUnits, @IsDefault, @IsExternalModified, @IsGWPTest, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @MW_Type, @MW_CertificateId, @MW_WeighingTolerance, @MW_WeighingTolerancePrecision, @MW_SafetyFactor, @MW_SafetyFactorPrecision, @MW_ExpansionFactor, @MW_TareWeight1, @MW_TareWeightPrecision1, @MW_TareWeightUnit1, @MW_SmallestNetWeight1, @MW_SmallestNetWeightPrecision1, @MW_SmallestNetWeightUnit1, @MW_TareWeight2, @MW_TareWeightPrecision2, @MW_TareWeightUnit2, @MW_SmallestNetWeight2, @MW_SmallestNetWeightPrecision2, @MW_SmallestNetWeightUnit2, @MW_TareWeight3, @MW_TareWeightPrecision3, @MW_TareWeightUnit3, @MW_SmallestNetWeight3, @MW_SmallestNetWeightPrecision3, @MW_SmallestNetWeightUnit3)";
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                command.Parameters["@CalibrationId"].Value = CalibrationId.HasValue ? (object)CalibrationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                command.Parameters["@SortOrder"].Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = (object)Name ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                command.Parameters["@ExternalId"].Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                command.Parameters["@ModificationId"].Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorColor", DbType.Int32);
                command.Parameters["@IndicatorColor"].Value = IndicatorColor.HasValue ? (object)IndicatorColor : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorText", DbType.String);
                command.Parameters["@IndicatorText"].Value = (object)IndicatorText ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@AllowedUnits", DbType.Int32);
                command.Parameters["@AllowedUnits"].Value = AllowedUnits.HasValue ? (object)AllowedUnits : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsDefault", DbType.Boolean);
                command.Parameters["@IsDefault"].Value = IsDefault.HasValue ? (object)IsDefault : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsExternalModified", DbType.Boolean);
                command.Parameters["@IsExternalModified"].Value = IsExternalModified.HasValue ? (object)IsExternalModified : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsGWPTest", DbType.Boolean);
                command.Parameters["@IsGWPTest"].Value = IsGWPTest.HasValue ? (object)IsGWPTest : DBNull.Value;
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                command.Parameters["@EnvironmentMode"].Value = EnvironmentMode.HasValue ? (object)EnvironmentMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                command.Parameters["@WeighingMode"].Value = WeighingMode.HasValue ? (object)WeighingMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                command.Parameters["@ValueReleaseMode"].Value = ValueReleaseMode.HasValue ? (object)ValueReleaseMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                command.Parameters["@Readability"].Value = Readability.HasValue ? (object)Readability : DBNull.Value;
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                command.Parameters["@ZeroDriftCompensation"].Value = ZeroDriftCompensation.HasValue ? (object)ZeroDriftCompensation : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_Type", DbType.Int32);
                command.Parameters["@MW_Type"].Value = MW_Type.HasValue ? (object)MW_Type : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_CertificateId", DbType.String);
                command.Parameters["@MW_CertificateId"].Value = (object)MW_CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerance", DbType.Decimal);
                command.Parameters["@MW_WeighingTolerance"].Value = MW_WeighingTolerance.HasValue ? (object)MW_WeighingTolerance : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerancePrecision", DbType.Int32);
                command.Parameters["@MW_WeighingTolerancePrecision"].Value = MW_WeighingTolerancePrecision.HasValue ? (object)MW_WeighingTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactor", DbType.Decimal);
                command.Parameters["@MW_SafetyFactor"].Value = MW_SafetyFactor.HasValue ? (object)MW_SafetyFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactorPrecision", DbType.Int32);
                command.Parameters["@MW_SafetyFactorPrecision"].Value = MW_SafetyFactorPrecision.HasValue ? (object)MW_SafetyFactorPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_ExpansionFactor", DbType.Decimal);
                command.Parameters["@MW_ExpansionFactor"].Value = MW_ExpansionFactor.HasValue ? (object)MW_ExpansionFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight1", DbType.Decimal);
                command.Parameters["@MW_TareWeight1"].Value = MW_TareWeight1.HasValue ? (object)MW_TareWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision1", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision1"].Value = MW_TareWeightPrecision1.HasValue ? (object)MW_TareWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit1", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit1"].Value = MW_TareWeightUnit1.HasValue ? (object)MW_TareWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight1", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight1"].Value = MW_SmallestNetWeight1.HasValue ? (object)MW_SmallestNetWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision1", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision1"].Value = MW_SmallestNetWeightPrecision1.HasValue ? (object)MW_SmallestNetWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit1", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit1"].Value = MW_SmallestNetWeightUnit1.HasValue ? (object)MW_SmallestNetWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight2", DbType.Decimal);
                command.Parameters["@MW_TareWeight2"].Value = MW_TareWeight2.HasValue ? (object)MW_TareWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision2", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision2"].Value = MW_TareWeightPrecision2.HasValue ? (object)MW_TareWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit2", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit2"].Value = MW_TareWeightUnit2.HasValue ? (object)MW_TareWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight2", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight2"].Value = MW_SmallestNetWeight2.HasValue ? (object)MW_SmallestNetWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision2", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision2"].Value = MW_SmallestNetWeightPrecision2.HasValue ? (object)MW_SmallestNetWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit2", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit2"].Value = MW_SmallestNetWeightUnit2.HasValue ? (object)MW_SmallestNetWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight3", DbType.Decimal);
                command.Parameters["@MW_TareWeight3"].Value = MW_TareWeight3.HasValue ? (object)MW_TareWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision3", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision3"].Value = MW_TareWeightPrecision3.HasValue ? (object)MW_TareWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit3", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit3"].Value = MW_TareWeightUnit3.HasValue ? (object)MW_TareWeightUnit3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight3", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight3"].Value = MW_SmallestNetWeight3.HasValue ? (object)MW_SmallestNetWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision3", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision3"].Value = MW_SmallestNetWeightPrecision3.HasValue ? (object)MW_SmallestNetWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit3", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit3"].Value = MW_SmallestNetWeightUnit3.HasValue ? (object)MW_SmallestNetWeightUnit3 : DBNull.Value;

                command.ExecuteNonQuery();

                return _commandFactory.LastInsertRowId;
            }
		}

        /// <summary>
        /// Creates an ToleranceProfileEntity object and inserts it in the database
        /// </summary>
        /// <param name="EntityId">Internal Entity that has been synchronized with server; necessary for referencing and matching correct clients of user\rest api and server</param>
        /// <param name="CalibrationId">Links this consumer to a specific calibration (the one it is shown in to users)</param>
        /// <param name="SortOrder">The order for the tolerance profiles, as a weighing result should normally use the first tolerance or its subprofile and only if there is no fitting one, use one of the others</param>
        /// <param name="CreatedAt">Time of creation</param>
        /// <param name="Name">The name of this entity</param>
        /// <param name="ExternalId">First external ID (this will also be used for the version of the original server if not applicable</param>
        /// <param name="ModificationId">First modification ID (same rules as for ExternalId apply)</param>
        /// <param name="IndicatorColor">The indicator color (coded)</param>
        /// <param name="IndicatorText">The indicator text</param>
        /// <param name="AllowedUnits">The allowed units</param>
        /// <param name="IsDefault">True if the tolerance is the default tolerance, otherwise false</param>
        /// <param name="IsExternalModified">True if the values have been externally modified, otherwise false</param>
        /// <param name="IsGWPTest">True if used for GWP testing, otherwise false</param>
        /// <param name="EnvironmentMode">Coded Environment Mode (see ENVIRONMENT_MODE_...)</param>
        /// <param name="WeighingMode">Coded Weighing Mode (see WEIGHING_MODE_...)</param>
        /// <param name="ValueReleaseMode">Coded Value Release Mode (see VALUE_RELEASE_MODE_...)</param>
        /// <param name="Readability">The readability for which tolerances are specified</param>
        /// <param name="ZeroDriftCompensation">True if zero drift compensation is to be used, otherwise false</param>
        /// <param name="MW_Type">0: WeighingTolerancePlus/SafetyFactor, 1: WeighingTolerancePlus/ExpansionFactor, 2: WeighingTolerance/SafetyFactor, 3: WeighingTolerance/ExpansionFactor</param>
        /// <param name="MW_CertificateId">Free text field containing coded info of the measurement uncertainty</param>
        /// <param name="MW_WeighingTolerance">The weighing tolerance</param>
        /// <param name="MW_WeighingTolerancePrecision">The precision of the weighing tolerance</param>
        /// <param name="MW_SafetyFactor">The safety factor</param>
        /// <param name="MW_SafetyFactorPrecision">The precision of the safety factor</param>
        /// <param name="MW_ExpansionFactor">The expansion factor</param>
        /// <param name="MW_TareWeight1">Tare weight 1</param>
        /// <param name="MW_TareWeightPrecision1">Precision of tare weight 1</param>
        /// <param name="MW_TareWeightUnit1">Unit of tare weight 1</param>
        /// <param name="MW_SmallestNetWeight1">Smallest net weight 1</param>
        /// <param name="MW_SmallestNetWeightPrecision1">Precision of smallest net weight 1</param>
        /// <param name="MW_SmallestNetWeightUnit1">Unit of smallest net weight 1</param>
        /// <param name="MW_TareWeight2">Tare weight 2</param>
        /// <param name="MW_TareWeightPrecision2">Precision of tare weight 2</param>
        /// <param name="MW_TareWeightUnit2">Unit of tare weight 2</param>
        /// <param name="MW_SmallestNetWeight2">Smallest net weight 2</param>
        /// <param name="MW_SmallestNetWeightPrecision2">Precision of smallest net weight 2</param>
        /// <param name="MW_SmallestNetWeightUnit2">Unit of smallest net weight 2</param>
        /// <param name="MW_TareWeight3">Tare weight 3</param>
        /// <param name="MW_TareWeightPrecision3">Precision of tare weight 3</param>
        /// <param name="MW_TareWeightUnit3">Unit of tare weight 3</param>
        /// <param name="MW_SmallestNetWeight3">Smallest net weight 3</param>
        /// <param name="MW_SmallestNetWeightPrecision3">Precision of smallest net weight 3</param>
        /// <param name="MW_SmallestNetWeightUnit3">Unit of smallest net weight 3</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? CalibrationId, long? SortOrder, System.DateTime? CreatedAt, String Name, Guid? ExternalId, Guid? ModificationId, int? IndicatorColor, String IndicatorText, int? AllowedUnits, bool? IsDefault, bool? IsExternalModified, bool? IsGWPTest, int? EnvironmentMode, int? WeighingMode, int? ValueReleaseMode, int? Readability, bool? ZeroDriftCompensation, int? MW_Type, String MW_CertificateId, decimal? MW_WeighingTolerance, int? MW_WeighingTolerancePrecision, decimal? MW_SafetyFactor, int? MW_SafetyFactorPrecision, decimal? MW_ExpansionFactor, decimal? MW_TareWeight1, int? MW_TareWeightPrecision1, int? MW_TareWeightUnit1, decimal? MW_SmallestNetWeight1, int? MW_SmallestNetWeightPrecision1, int? MW_SmallestNetWeightUnit1, decimal? MW_TareWeight2, int? MW_TareWeightPrecision2, int? MW_TareWeightUnit2, decimal? MW_SmallestNetWeight2, int? MW_SmallestNetWeightPrecision2, int? MW_SmallestNetWeightUnit2, decimal? MW_TareWeight3, int? MW_TareWeightPrecision3, int? MW_TareWeightUnit3, decimal? MW_SmallestNetWeight3, int? MW_SmallestNetWeightPrecision3, int? MW_SmallestNetWeightUnit3)
        {
            if(Name != null && Name.Length > 32)
                throw new ArgumentException("Max length for Name is 32");
            
            if(IndicatorText != null && IndicatorText.Length > 32)
                throw new ArgumentException("Max length for IndicatorText is 32");
            
            if(MW_CertificateId != null && MW_CertificateId.Length > 32)
                throw new ArgumentException("Max length for MW_CertificateId is 32");
            
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
				command.CommandText = "INSERT INTO \"ToleranceProfileEntity\" (\"EntityId\", \"CalibrationId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"ExternalId\", \"ModificationId\", \"IndicatorColor\", \"IndicatorText\", \"AllowedUnits\", \"IsDefault\", \"IsExternalModified\", \"IsGWPTest\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"MW_Type\", \"MW_CertificateId\", \"MW_WeighingTolerance\", \"MW_WeighingTolerancePrecision\", \"MW_SafetyFactor\", \"MW_SafetyFactorPrecision\", \"MW_ExpansionFactor\", \"MW_TareWeight1\", \"MW_TareWeightPrecision1\", \"MW_TareWeightUnit1\", \"MW_SmallestNetWeight1\", \"MW_SmallestNetWeightPrecision1\", \"MW_SmallestNetWeightUnit1\", \"MW_TareWeight2\", \"MW_TareWeightPrecision2\", \"MW_TareWeightUnit2\", \"MW_SmallestNetWeight2\", \"MW_SmallestNetWeightPrecision2\", \"MW_SmallestNetWeightUnit2\", \"MW_TareWeight3\", \"MW_TareWeightPrecision3\", \"MW_TareWeightUnit3\", \"MW_SmallestNetWeight3\", \"MW_SmallestNetWeightPrecision3\", \"MW_SmallestNetWeightUnit3\") "
				+ " VALUES (@EntityId, @CalibrationId, @SortOrder, @CreatedAt, @Name, @ExternalId, @ModificationId, @IndicatorColor, @IndicatorText, @AllowedUnits, @IsDefault, @IsExternalModified, @IsGWPTest, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @MW_Type, @MW_CertificateId, @MW_WeighingTolerance, @MW_WeighingTolerancePrecision, @MW_SafetyFactor, @MW_SafetyFactorPrecision, @MW_ExpansionFactor, @MW_TareWeight1, @MW_TareWeightPrecision1, @MW_TareWeightUnit1, @MW_SmallestNetWeight1, @MW_SmallestNetWeightPrecision1, @MW_SmallestNetWeightUnit1, @MW_TareWeight2, @MW_TareWeightPrecision2, @MW_TareWeightUnit2, @MW_SmallestNetWeight2, @MW_SmallestNetWeightPrecision2, @MW_SmallestNetWeightUnit2, @MW_TareWeight3, @MW_TareWeightPrecision3, @MW_TareWeightUnit3, @MW_SmallestNetWeight3, @MW_SmallestNetWeightPrecision3, @MW_SmallestNetWeightUnit3)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId.HasValue ? (object)EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                command.Parameters["@CalibrationId"].Value = CalibrationId.HasValue ? (object)CalibrationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                command.Parameters["@SortOrder"].Value = SortOrder.HasValue ? (object)SortOrder : DBNull.Value;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = CreatedAt.HasValue ? (object)CreatedAt : DBNull.Value;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = (object)Name ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                command.Parameters["@ExternalId"].Value = ExternalId.HasValue ? (object)ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                command.Parameters["@ModificationId"].Value = ModificationId.HasValue ? (object)ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorColor", DbType.Int32);
                command.Parameters["@IndicatorColor"].Value = IndicatorColor.HasValue ? (object)IndicatorColor : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorText", DbType.String);
                command.Parameters["@IndicatorText"].Value = (object)IndicatorText ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@AllowedUnits", DbType.Int32);
                command.Parameters["@AllowedUnits"].Value = AllowedUnits.HasValue ? (object)AllowedUnits : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsDefault", DbType.Boolean);
                command.Parameters["@IsDefault"].Value = IsDefault.HasValue ? (object)IsDefault : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsExternalModified", DbType.Boolean);
                command.Parameters["@IsExternalModified"].Value = IsExternalModified.HasValue ? (object)IsExternalModified : DBNull.Value;
                _commandFactory.AddParameter(command, "@IsGWPTest", DbType.Boolean);
                command.Parameters["@IsGWPTest"].Value = IsGWPTest.HasValue ? (object)IsGWPTest : DBNull.Value;
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                command.Parameters["@EnvironmentMode"].Value = EnvironmentMode.HasValue ? (object)EnvironmentMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                command.Parameters["@WeighingMode"].Value = WeighingMode.HasValue ? (object)WeighingMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                command.Parameters["@ValueReleaseMode"].Value = ValueReleaseMode.HasValue ? (object)ValueReleaseMode : DBNull.Value;
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                command.Parameters["@Readability"].Value = Readability.HasValue ? (object)Readability : DBNull.Value;
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                command.Parameters["@ZeroDriftCompensation"].Value = ZeroDriftCompensation.HasValue ? (object)ZeroDriftCompensation : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_Type", DbType.Int32);
                command.Parameters["@MW_Type"].Value = MW_Type.HasValue ? (object)MW_Type : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_CertificateId", DbType.String);
                command.Parameters["@MW_CertificateId"].Value = (object)MW_CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerance", DbType.Decimal);
                command.Parameters["@MW_WeighingTolerance"].Value = MW_WeighingTolerance.HasValue ? (object)MW_WeighingTolerance : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerancePrecision", DbType.Int32);
                command.Parameters["@MW_WeighingTolerancePrecision"].Value = MW_WeighingTolerancePrecision.HasValue ? (object)MW_WeighingTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactor", DbType.Decimal);
                command.Parameters["@MW_SafetyFactor"].Value = MW_SafetyFactor.HasValue ? (object)MW_SafetyFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactorPrecision", DbType.Int32);
                command.Parameters["@MW_SafetyFactorPrecision"].Value = MW_SafetyFactorPrecision.HasValue ? (object)MW_SafetyFactorPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_ExpansionFactor", DbType.Decimal);
                command.Parameters["@MW_ExpansionFactor"].Value = MW_ExpansionFactor.HasValue ? (object)MW_ExpansionFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight1", DbType.Decimal);
                command.Parameters["@MW_TareWeight1"].Value = MW_TareWeight1.HasValue ? (object)MW_TareWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision1", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision1"].Value = MW_TareWeightPrecision1.HasValue ? (object)MW_TareWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit1", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit1"].Value = MW_TareWeightUnit1.HasValue ? (object)MW_TareWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight1", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight1"].Value = MW_SmallestNetWeight1.HasValue ? (object)MW_SmallestNetWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision1", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision1"].Value = MW_SmallestNetWeightPrecision1.HasValue ? (object)MW_SmallestNetWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit1", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit1"].Value = MW_SmallestNetWeightUnit1.HasValue ? (object)MW_SmallestNetWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight2", DbType.Decimal);
                command.Parameters["@MW_TareWeight2"].Value = MW_TareWeight2.HasValue ? (object)MW_TareWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision2", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision2"].Value = MW_TareWeightPrecision2.HasValue ? (object)MW_TareWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit2", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit2"].Value = MW_TareWeightUnit2.HasValue ? (object)MW_TareWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight2", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight2"].Value = MW_SmallestNetWeight2.HasValue ? (object)MW_SmallestNetWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision2", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision2"].Value = MW_SmallestNetWeightPrecision2.HasValue ? (object)MW_SmallestNetWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit2", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit2"].Value = MW_SmallestNetWeightUnit2.HasValue ? (object)MW_SmallestNetWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight3", DbType.Decimal);
                command.Parameters["@MW_TareWeight3"].Value = MW_TareWeight3.HasValue ? (object)MW_TareWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision3", DbType.Int32);
                command.Parameters["@MW_TareWeightPrecision3"].Value = MW_TareWeightPrecision3.HasValue ? (object)MW_TareWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit3", DbType.Int32);
                command.Parameters["@MW_TareWeightUnit3"].Value = MW_TareWeightUnit3.HasValue ? (object)MW_TareWeightUnit3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight3", DbType.Decimal);
                command.Parameters["@MW_SmallestNetWeight3"].Value = MW_SmallestNetWeight3.HasValue ? (object)MW_SmallestNetWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision3", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightPrecision3"].Value = MW_SmallestNetWeightPrecision3.HasValue ? (object)MW_SmallestNetWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit3", DbType.Int32);
                command.Parameters["@MW_SmallestNetWeightUnit3"].Value = MW_SmallestNetWeightUnit3.HasValue ? (object)MW_SmallestNetWeightUnit3 : DBNull.Value;

                command.ExecuteNonQuery();
            }
		}


        /// <summary>
        /// Creates a set of ToleranceProfileEntity objects and inserts them in the database
        /// </summary>
        /// <remarks>A Command object is created and reused for all the records to improve performance.</remarks>
        /// <param name="items">List of ToleranceProfileEntity objects.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<ToleranceProfileEntity> items)
        {
            if (!items.Any())
                return;

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
            	foreach(ToleranceProfileEntity item in items)
            	{
            	
                    if(item.Name != null && item.Name.Length > 32)
                        throw new ArgumentException("Max length for Name is 32");
                    
                    if(item.IndicatorText != null && item.IndicatorText.Length > 32)
                        throw new ArgumentException("Max length for IndicatorText is 32");
                    
                    if(item.MW_CertificateId != null && item.MW_CertificateId.Length > 32)
                        throw new ArgumentException("Max length for MW_CertificateId is 32");
                    
            	}
			
                command.Parameters.Clear();
				command.CommandText = "INSERT INTO \"ToleranceProfileEntity\" (\"CalibrationId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"ExternalId\", \"ModificationId\", \"IndicatorColor\", \"IndicatorText\", \"AllowedUnits\", \"IsDefault\", \"IsExternalModified\", \"IsGWPTest\", \"EnvironmentMode\", \"WeighingMode\", \"ValueReleaseMode\", \"Readability\", \"ZeroDriftCompensation\", \"MW_Type\", \"MW_CertificateId\", \"MW_WeighingTolerance\", \"MW_WeighingTolerancePrecision\", \"MW_SafetyFactor\", \"MW_SafetyFactorPrecision\", \"MW_ExpansionFactor\", \"MW_TareWeight1\", \"MW_TareWeightPrecision1\", \"MW_TareWeightUnit1\", \"MW_SmallestNetWeight1\", \"MW_SmallestNetWeightPrecision1\", \"MW_SmallestNetWeightUnit1\", \"MW_TareWeight2\", \"MW_TareWeightPrecision2\", \"MW_TareWeightUnit2\", \"MW_SmallestNetWeight2\", \"MW_SmallestNetWeightPrecision2\", \"MW_SmallestNetWeightUnit2\", \"MW_TareWeight3\", \"MW_TareWeightPrecision3\", \"MW_TareWeightUnit3\", \"MW_SmallestNetWeight3\", \"MW_SmallestNetWeightPrecision3\", \"MW_SmallestNetWeightUnit3\") VALUES (@CalibrationId, @SortOrder, @CreatedAt, @Name, @ExternalId, @ModificationId, @IndicatorColor, @IndicatorText, @AllowedUnits, @IsDefault, @IsExternalModified, @IsGWPTest, @EnvironmentMode, @WeighingMode, @ValueReleaseMode, @Readability, @ZeroDriftCompensation, @MW_Type, @MW_CertificateId, @MW_WeighingTolerance, @MW_WeighingTolerancePrecision, @MW_SafetyFactor, @MW_SafetyFactorPrecision, @MW_ExpansionFactor, @MW_TareWeight1, @MW_TareWeightPrecision1, @MW_TareWeightUnit1, @MW_SmallestNetWeight1, @MW_SmallestNetWeightPrecision1, @MW_SmallestNetWeightUnit1, @MW_TareWeight2, @MW_TareWeightPrecision2, @MW_TareWeightUnit2, @MW_SmallestNetWeight2, @MW_SmallestNetWeightPrecision2, @MW_SmallestNetWeightUnit2, @MW_TareWeight3, @MW_TareWeightPrecision3, @MW_TareWeightUnit3, @MW_SmallestNetWeight3, @MW_SmallestNetWeightPrecision3, @MW_SmallestNetWeightUnit3)";
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@IndicatorColor", DbType.Int32);
                _commandFactory.AddParameter(command, "@IndicatorText", DbType.String);
                _commandFactory.AddParameter(command, "@AllowedUnits", DbType.Int32);
                _commandFactory.AddParameter(command, "@IsDefault", DbType.Boolean);
                _commandFactory.AddParameter(command, "@IsExternalModified", DbType.Boolean);
                _commandFactory.AddParameter(command, "@IsGWPTest", DbType.Boolean);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@MW_Type", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_CertificateId", DbType.String);
                _commandFactory.AddParameter(command, "@MW_WeighingTolerance", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_WeighingTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SafetyFactor", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SafetyFactorPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_ExpansionFactor", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeight1", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight1", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeight2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeight3", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight3", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit3", DbType.Int32);
                foreach (ToleranceProfileEntity item in items)
                {
                    command.Parameters["@CalibrationId"].Value = item.CalibrationId.HasValue ? (object)item.CalibrationId : DBNull.Value;
                    command.Parameters["@SortOrder"].Value = item.SortOrder;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                    command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                    command.Parameters["@IndicatorColor"].Value = item.IndicatorColor.HasValue ? (object)item.IndicatorColor : DBNull.Value;
                    command.Parameters["@IndicatorText"].Value = (object)item.IndicatorText ?? DBNull.Value;
                    command.Parameters["@AllowedUnits"].Value = item.AllowedUnits;
                    command.Parameters["@IsDefault"].Value = item.IsDefault;
                    command.Parameters["@IsExternalModified"].Value = item.IsExternalModified;
                    command.Parameters["@IsGWPTest"].Value = item.IsGWPTest;
                    command.Parameters["@EnvironmentMode"].Value = item.EnvironmentMode;
                    command.Parameters["@WeighingMode"].Value = item.WeighingMode;
                    command.Parameters["@ValueReleaseMode"].Value = item.ValueReleaseMode;
                    command.Parameters["@Readability"].Value = item.Readability;
                    command.Parameters["@ZeroDriftCompensation"].Value = item.ZeroDriftCompensation;
                    command.Parameters["@MW_Type"].Value = item.MW_Type;
                    command.Parameters["@MW_CertificateId"].Value = (object)item.MW_CertificateId ?? DBNull.Value;
                    command.Parameters["@MW_WeighingTolerance"].Value = item.MW_WeighingTolerance.HasValue ? (object)item.MW_WeighingTolerance : DBNull.Value;
                    command.Parameters["@MW_WeighingTolerancePrecision"].Value = item.MW_WeighingTolerancePrecision.HasValue ? (object)item.MW_WeighingTolerancePrecision : DBNull.Value;
                    command.Parameters["@MW_SafetyFactor"].Value = item.MW_SafetyFactor.HasValue ? (object)item.MW_SafetyFactor : DBNull.Value;
                    command.Parameters["@MW_SafetyFactorPrecision"].Value = item.MW_SafetyFactorPrecision.HasValue ? (object)item.MW_SafetyFactorPrecision : DBNull.Value;
                    command.Parameters["@MW_ExpansionFactor"].Value = item.MW_ExpansionFactor.HasValue ? (object)item.MW_ExpansionFactor : DBNull.Value;
                    command.Parameters["@MW_TareWeight1"].Value = item.MW_TareWeight1.HasValue ? (object)item.MW_TareWeight1 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision1"].Value = item.MW_TareWeightPrecision1.HasValue ? (object)item.MW_TareWeightPrecision1 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit1"].Value = item.MW_TareWeightUnit1.HasValue ? (object)item.MW_TareWeightUnit1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight1"].Value = item.MW_SmallestNetWeight1.HasValue ? (object)item.MW_SmallestNetWeight1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision1"].Value = item.MW_SmallestNetWeightPrecision1.HasValue ? (object)item.MW_SmallestNetWeightPrecision1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit1"].Value = item.MW_SmallestNetWeightUnit1.HasValue ? (object)item.MW_SmallestNetWeightUnit1 : DBNull.Value;
                    command.Parameters["@MW_TareWeight2"].Value = item.MW_TareWeight2.HasValue ? (object)item.MW_TareWeight2 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision2"].Value = item.MW_TareWeightPrecision2.HasValue ? (object)item.MW_TareWeightPrecision2 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit2"].Value = item.MW_TareWeightUnit2.HasValue ? (object)item.MW_TareWeightUnit2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight2"].Value = item.MW_SmallestNetWeight2.HasValue ? (object)item.MW_SmallestNetWeight2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision2"].Value = item.MW_SmallestNetWeightPrecision2.HasValue ? (object)item.MW_SmallestNetWeightPrecision2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit2"].Value = item.MW_SmallestNetWeightUnit2.HasValue ? (object)item.MW_SmallestNetWeightUnit2 : DBNull.Value;
                    command.Parameters["@MW_TareWeight3"].Value = item.MW_TareWeight3.HasValue ? (object)item.MW_TareWeight3 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision3"].Value = item.MW_TareWeightPrecision3.HasValue ? (object)item.MW_TareWeightPrecision3 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit3"].Value = item.MW_TareWeightUnit3.HasValue ? (object)item.MW_TareWeightUnit3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight3"].Value = item.MW_SmallestNetWeight3.HasValue ? (object)item.MW_SmallestNetWeight3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision3"].Value = item.MW_SmallestNetWeightPrecision3.HasValue ? (object)item.MW_SmallestNetWeightPrecision3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit3"].Value = item.MW_SmallestNetWeightUnit3.HasValue ? (object)item.MW_SmallestNetWeightUnit3 : DBNull.Value;

                    command.ExecuteNonQuery();
                    
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        #endregion

        #region Delete
        /// <summary>
        /// Deletes an item from the database
        /// </summary>
        /// <param name="item">ToleranceProfileEntity object</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(ToleranceProfileEntity item)
        {
            if (item.IsNew)
            {
                throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\" WHERE \"EntityId\" = @EntityId";
            	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes a set of ToleranceProfileEntity objects from the database
        /// </summary>
        /// <param name="items">List of ToleranceProfileEntity objects</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<ToleranceProfileEntity> items)
        {
            if (!items.Any())
                return;

            if (items.Any(i => i.IsNew))
                throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");


            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\" WHERE \"EntityId\" = @EntityId";
            	_commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                
                foreach (ToleranceProfileEntity item in items)
                {
                	command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;

                    command.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// Deletes an item from the database based on a unique identifier.
        /// </summary>
        /// <param name="EntityId">The items Identifier</param>
        /// <returns>Number of rows affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;

                return command.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Deletes an item from the database based on a unique identifier.
        /// </summary>
        /// <param name="CalibrationId">The items Identifier</param>
        /// <returns>Number of rows affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByCalibrationId(long CalibrationId)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\" WHERE \"CalibrationId\"=@CalibrationId";
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                command.Parameters["@CalibrationId"].Value = CalibrationId;

                return command.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Deletes an item from the database based on a unique identifier.
        /// </summary>
        /// <param name="Name">The items Identifier</param>
        /// <returns>Number of rows affected</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByName(String Name)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\" WHERE \"Name\"=@Name";
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = Name;

                return command.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Deletes all rows in the table
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"ToleranceProfileEntity\"";

                return command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Saves changes to the ToleranceProfileEntity object
        /// </summary>
        /// <param name="item">ToleranceProfileEntity object</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(ToleranceProfileEntity item)
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
            	command.CommandText = "UPDATE \"ToleranceProfileEntity\" SET \"CalibrationId\" = @CalibrationId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"IndicatorColor\" = @IndicatorColor, \"IndicatorText\" = @IndicatorText, \"AllowedUnits\" = @AllowedUnits, \"IsDefault\" = @IsDefault, \"IsExternalModified\" = @IsExternalModified, \"IsGWPTest\" = @IsGWPTest, \"EnvironmentMode\" = @EnvironmentMode, \"WeighingMode\" = @WeighingMode, \"ValueReleaseMode\" = @ValueReleaseMode, \"Readability\" = @Readability, \"ZeroDriftCompensation\" = @ZeroDriftCompensation, \"MW_Type\" = @MW_Type, \"MW_CertificateId\" = @MW_CertificateId, \"MW_WeighingTolerance\" = @MW_WeighingTolerance, \"MW_WeighingTolerancePrecision\" = @MW_WeighingTolerancePrecision, \"MW_SafetyFactor\" = @MW_SafetyFactor, \"MW_SafetyFactorPrecision\" = @MW_SafetyFactorPrecision, \"MW_ExpansionFactor\" = @MW_ExpansionFactor, \"MW_TareWeight1\" = @MW_TareWeight1, \"MW_TareWeightPrecision1\" = @MW_TareWeightPrecision1, \"MW_TareWeightUnit1\" = @MW_TareWeightUnit1, \"MW_SmallestNetWeight1\" = @MW_SmallestNetWeight1, \"MW_SmallestNetWeightPrecision1\" = @MW_SmallestNetWeightPrecision1, \"MW_SmallestNetWeightUnit1\" = @MW_SmallestNetWeightUnit1, \"MW_TareWeight2\" = @MW_TareWeight2, \"MW_TareWeightPrecision2\" = @MW_TareWeightPrecision2, \"MW_TareWeightUnit2\" = @MW_TareWeightUnit2, \"MW_SmallestNetWeight2\" = @MW_SmallestNetWeight2, \"MW_SmallestNetWeightPrecision2\" = @MW_SmallestNetWeightPrecision2, \"MW_SmallestNetWeightUnit2\" = @MW_SmallestNetWeightUnit2, \"MW_TareWeight3\" = @MW_TareWeight3, \"MW_TareWeightPrecision3\" = @MW_TareWeightPrecision3, \"MW_TareWeightUnit3\" = @MW_TareWeightUnit3, \"MW_SmallestNetWeight3\" = @MW_SmallestNetWeight3, \"MW_SmallestNetWeightPrecision3\" = @MW_SmallestNetWeightPrecision3, \"MW_SmallestNetWeightUnit3\" = @MW_SmallestNetWeightUnit3 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
				command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
				command.Parameters["@CalibrationId"].Value = item.CalibrationId.HasValue ? (object)item.CalibrationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
				command.Parameters["@SortOrder"].Value = item.SortOrder;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
				command.Parameters["@Name"].Value = item.Name;
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
				command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
				command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorColor", DbType.Int32);
				command.Parameters["@IndicatorColor"].Value = item.IndicatorColor.HasValue ? (object)item.IndicatorColor : DBNull.Value;
                _commandFactory.AddParameter(command, "@IndicatorText", DbType.String);
				command.Parameters["@IndicatorText"].Value = (object)item.IndicatorText ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@AllowedUnits", DbType.Int32);
				command.Parameters["@AllowedUnits"].Value = item.AllowedUnits;
                _commandFactory.AddParameter(command, "@IsDefault", DbType.Boolean);
				command.Parameters["@IsDefault"].Value = item.IsDefault;
                _commandFactory.AddParameter(command, "@IsExternalModified", DbType.Boolean);
				command.Parameters["@IsExternalModified"].Value = item.IsExternalModified;
                _commandFactory.AddParameter(command, "@IsGWPTest", DbType.Boolean);
				command.Parameters["@IsGWPTest"].Value = item.IsGWPTest;
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
				command.Parameters["@EnvironmentMode"].Value = item.EnvironmentMode;
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
				command.Parameters["@WeighingMode"].Value = item.WeighingMode;
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
				command.Parameters["@ValueReleaseMode"].Value = item.ValueReleaseMode;
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
				command.Parameters["@Readability"].Value = item.Readability;
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
				command.Parameters["@ZeroDriftCompensation"].Value = item.ZeroDriftCompensation;
                _commandFactory.AddParameter(command, "@MW_Type", DbType.Int32);
				command.Parameters["@MW_Type"].Value = item.MW_Type;
                _commandFactory.AddParameter(command, "@MW_CertificateId", DbType.String);
				command.Parameters["@MW_CertificateId"].Value = (object)item.MW_CertificateId ?? DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerance", DbType.Decimal);
				command.Parameters["@MW_WeighingTolerance"].Value = item.MW_WeighingTolerance.HasValue ? (object)item.MW_WeighingTolerance : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_WeighingTolerancePrecision", DbType.Int32);
				command.Parameters["@MW_WeighingTolerancePrecision"].Value = item.MW_WeighingTolerancePrecision.HasValue ? (object)item.MW_WeighingTolerancePrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactor", DbType.Decimal);
				command.Parameters["@MW_SafetyFactor"].Value = item.MW_SafetyFactor.HasValue ? (object)item.MW_SafetyFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SafetyFactorPrecision", DbType.Int32);
				command.Parameters["@MW_SafetyFactorPrecision"].Value = item.MW_SafetyFactorPrecision.HasValue ? (object)item.MW_SafetyFactorPrecision : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_ExpansionFactor", DbType.Decimal);
				command.Parameters["@MW_ExpansionFactor"].Value = item.MW_ExpansionFactor.HasValue ? (object)item.MW_ExpansionFactor : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight1", DbType.Decimal);
				command.Parameters["@MW_TareWeight1"].Value = item.MW_TareWeight1.HasValue ? (object)item.MW_TareWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision1", DbType.Int32);
				command.Parameters["@MW_TareWeightPrecision1"].Value = item.MW_TareWeightPrecision1.HasValue ? (object)item.MW_TareWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit1", DbType.Int32);
				command.Parameters["@MW_TareWeightUnit1"].Value = item.MW_TareWeightUnit1.HasValue ? (object)item.MW_TareWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight1", DbType.Decimal);
				command.Parameters["@MW_SmallestNetWeight1"].Value = item.MW_SmallestNetWeight1.HasValue ? (object)item.MW_SmallestNetWeight1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision1", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightPrecision1"].Value = item.MW_SmallestNetWeightPrecision1.HasValue ? (object)item.MW_SmallestNetWeightPrecision1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit1", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightUnit1"].Value = item.MW_SmallestNetWeightUnit1.HasValue ? (object)item.MW_SmallestNetWeightUnit1 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight2", DbType.Decimal);
				command.Parameters["@MW_TareWeight2"].Value = item.MW_TareWeight2.HasValue ? (object)item.MW_TareWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision2", DbType.Int32);
				command.Parameters["@MW_TareWeightPrecision2"].Value = item.MW_TareWeightPrecision2.HasValue ? (object)item.MW_TareWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit2", DbType.Int32);
				command.Parameters["@MW_TareWeightUnit2"].Value = item.MW_TareWeightUnit2.HasValue ? (object)item.MW_TareWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight2", DbType.Decimal);
				command.Parameters["@MW_SmallestNetWeight2"].Value = item.MW_SmallestNetWeight2.HasValue ? (object)item.MW_SmallestNetWeight2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision2", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightPrecision2"].Value = item.MW_SmallestNetWeightPrecision2.HasValue ? (object)item.MW_SmallestNetWeightPrecision2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit2", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightUnit2"].Value = item.MW_SmallestNetWeightUnit2.HasValue ? (object)item.MW_SmallestNetWeightUnit2 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeight3", DbType.Decimal);
				command.Parameters["@MW_TareWeight3"].Value = item.MW_TareWeight3.HasValue ? (object)item.MW_TareWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision3", DbType.Int32);
				command.Parameters["@MW_TareWeightPrecision3"].Value = item.MW_TareWeightPrecision3.HasValue ? (object)item.MW_TareWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit3", DbType.Int32);
				command.Parameters["@MW_TareWeightUnit3"].Value = item.MW_TareWeightUnit3.HasValue ? (object)item.MW_TareWeightUnit3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight3", DbType.Decimal);
				command.Parameters["@MW_SmallestNetWeight3"].Value = item.MW_SmallestNetWeight3.HasValue ? (object)item.MW_SmallestNetWeight3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision3", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightPrecision3"].Value = item.MW_SmallestNetWeightPrecision3.HasValue ? (object)item.MW_SmallestNetWeightPrecision3 : DBNull.Value;
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit3", DbType.Int32);
				command.Parameters["@MW_SmallestNetWeightUnit3"].Value = item.MW_SmallestNetWeightUnit3.HasValue ? (object)item.MW_SmallestNetWeightUnit3 : DBNull.Value;

                int count = command.ExecuteNonQuery();

                if (count == 0)
                {
                    Create(item);
                }
                else if (count != 1)
                {
                    throw new ArgumentOutOfRangeException("item", String.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
                }
            }
        }
        /// <summary>
        /// Saves changes to a set of ToleranceProfileEntity objects
        /// </summary>
        /// <remarks>A Command object is created and reused for all the records to improve performance.</remarks>
        /// <param name="items">List of ToleranceProfileEntity objects.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<ToleranceProfileEntity> items)
        {
            if (!items.Any())
                return;

            using (IDbCommand command = _commandFactory.CreateCommand())
            {
            	command.CommandText = "UPDATE \"ToleranceProfileEntity\" SET \"CalibrationId\" = @CalibrationId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"ExternalId\" = @ExternalId, \"ModificationId\" = @ModificationId, \"IndicatorColor\" = @IndicatorColor, \"IndicatorText\" = @IndicatorText, \"AllowedUnits\" = @AllowedUnits, \"IsDefault\" = @IsDefault, \"IsExternalModified\" = @IsExternalModified, \"IsGWPTest\" = @IsGWPTest, \"EnvironmentMode\" = @EnvironmentMode, \"WeighingMode\" = @WeighingMode, \"ValueReleaseMode\" = @ValueReleaseMode, \"Readability\" = @Readability, \"ZeroDriftCompensation\" = @ZeroDriftCompensation, \"MW_Type\" = @MW_Type, \"MW_CertificateId\" = @MW_CertificateId, \"MW_WeighingTolerance\" = @MW_WeighingTolerance, \"MW_WeighingTolerancePrecision\" = @MW_WeighingTolerancePrecision, \"MW_SafetyFactor\" = @MW_SafetyFactor, \"MW_SafetyFactorPrecision\" = @MW_SafetyFactorPrecision, \"MW_ExpansionFactor\" = @MW_ExpansionFactor, \"MW_TareWeight1\" = @MW_TareWeight1, \"MW_TareWeightPrecision1\" = @MW_TareWeightPrecision1, \"MW_TareWeightUnit1\" = @MW_TareWeightUnit1, \"MW_SmallestNetWeight1\" = @MW_SmallestNetWeight1, \"MW_SmallestNetWeightPrecision1\" = @MW_SmallestNetWeightPrecision1, \"MW_SmallestNetWeightUnit1\" = @MW_SmallestNetWeightUnit1, \"MW_TareWeight2\" = @MW_TareWeight2, \"MW_TareWeightPrecision2\" = @MW_TareWeightPrecision2, \"MW_TareWeightUnit2\" = @MW_TareWeightUnit2, \"MW_SmallestNetWeight2\" = @MW_SmallestNetWeight2, \"MW_SmallestNetWeightPrecision2\" = @MW_SmallestNetWeightPrecision2, \"MW_SmallestNetWeightUnit2\" = @MW_SmallestNetWeightUnit2, \"MW_TareWeight3\" = @MW_TareWeight3, \"MW_TareWeightPrecision3\" = @MW_TareWeightPrecision3, \"MW_TareWeightUnit3\" = @MW_TareWeightUnit3, \"MW_SmallestNetWeight3\" = @MW_SmallestNetWeight3, \"MW_SmallestNetWeightPrecision3\" = @MW_SmallestNetWeightPrecision3, \"MW_SmallestNetWeightUnit3\" = @MW_SmallestNetWeightUnit3 WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@CalibrationId", DbType.Int64);
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@ExternalId", DbType.Guid);
                _commandFactory.AddParameter(command, "@ModificationId", DbType.Guid);
                _commandFactory.AddParameter(command, "@IndicatorColor", DbType.Int32);
                _commandFactory.AddParameter(command, "@IndicatorText", DbType.String);
                _commandFactory.AddParameter(command, "@AllowedUnits", DbType.Int32);
                _commandFactory.AddParameter(command, "@IsDefault", DbType.Boolean);
                _commandFactory.AddParameter(command, "@IsExternalModified", DbType.Boolean);
                _commandFactory.AddParameter(command, "@IsGWPTest", DbType.Boolean);
                _commandFactory.AddParameter(command, "@EnvironmentMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@WeighingMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@ValueReleaseMode", DbType.Int32);
                _commandFactory.AddParameter(command, "@Readability", DbType.Int32);
                _commandFactory.AddParameter(command, "@ZeroDriftCompensation", DbType.Boolean);
                _commandFactory.AddParameter(command, "@MW_Type", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_CertificateId", DbType.String);
                _commandFactory.AddParameter(command, "@MW_WeighingTolerance", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_WeighingTolerancePrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SafetyFactor", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SafetyFactorPrecision", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_ExpansionFactor", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeight1", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight1", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit1", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeight2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight2", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit2", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeight3", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_TareWeightPrecision3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_TareWeightUnit3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeight3", DbType.Decimal);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightPrecision3", DbType.Int32);
                _commandFactory.AddParameter(command, "@MW_SmallestNetWeightUnit3", DbType.Int32);
                command.Prepare();
                
                foreach (ToleranceProfileEntity item in items)
                {
                    command.Parameters["@EntityId"].Value = item.EntityId.HasValue ? (object)item.EntityId : DBNull.Value;
                    command.Parameters["@CalibrationId"].Value = item.CalibrationId.HasValue ? (object)item.CalibrationId : DBNull.Value;
                    command.Parameters["@SortOrder"].Value = item.SortOrder;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@ExternalId"].Value = item.ExternalId.HasValue ? (object)item.ExternalId : DBNull.Value;
                    command.Parameters["@ModificationId"].Value = item.ModificationId.HasValue ? (object)item.ModificationId : DBNull.Value;
                    command.Parameters["@IndicatorColor"].Value = item.IndicatorColor.HasValue ? (object)item.IndicatorColor : DBNull.Value;
                    command.Parameters["@IndicatorText"].Value = (object)item.IndicatorText ?? DBNull.Value;
                    command.Parameters["@AllowedUnits"].Value = item.AllowedUnits;
                    command.Parameters["@IsDefault"].Value = item.IsDefault;
                    command.Parameters["@IsExternalModified"].Value = item.IsExternalModified;
                    command.Parameters["@IsGWPTest"].Value = item.IsGWPTest;
                    command.Parameters["@EnvironmentMode"].Value = item.EnvironmentMode;
                    command.Parameters["@WeighingMode"].Value = item.WeighingMode;
                    command.Parameters["@ValueReleaseMode"].Value = item.ValueReleaseMode;
                    command.Parameters["@Readability"].Value = item.Readability;
                    command.Parameters["@ZeroDriftCompensation"].Value = item.ZeroDriftCompensation;
                    command.Parameters["@MW_Type"].Value = item.MW_Type;
                    command.Parameters["@MW_CertificateId"].Value = (object)item.MW_CertificateId ?? DBNull.Value;
                    command.Parameters["@MW_WeighingTolerance"].Value = item.MW_WeighingTolerance.HasValue ? (object)item.MW_WeighingTolerance : DBNull.Value;
                    command.Parameters["@MW_WeighingTolerancePrecision"].Value = item.MW_WeighingTolerancePrecision.HasValue ? (object)item.MW_WeighingTolerancePrecision : DBNull.Value;
                    command.Parameters["@MW_SafetyFactor"].Value = item.MW_SafetyFactor.HasValue ? (object)item.MW_SafetyFactor : DBNull.Value;
                    command.Parameters["@MW_SafetyFactorPrecision"].Value = item.MW_SafetyFactorPrecision.HasValue ? (object)item.MW_SafetyFactorPrecision : DBNull.Value;
                    command.Parameters["@MW_ExpansionFactor"].Value = item.MW_ExpansionFactor.HasValue ? (object)item.MW_ExpansionFactor : DBNull.Value;
                    command.Parameters["@MW_TareWeight1"].Value = item.MW_TareWeight1.HasValue ? (object)item.MW_TareWeight1 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision1"].Value = item.MW_TareWeightPrecision1.HasValue ? (object)item.MW_TareWeightPrecision1 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit1"].Value = item.MW_TareWeightUnit1.HasValue ? (object)item.MW_TareWeightUnit1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight1"].Value = item.MW_SmallestNetWeight1.HasValue ? (object)item.MW_SmallestNetWeight1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision1"].Value = item.MW_SmallestNetWeightPrecision1.HasValue ? (object)item.MW_SmallestNetWeightPrecision1 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit1"].Value = item.MW_SmallestNetWeightUnit1.HasValue ? (object)item.MW_SmallestNetWeightUnit1 : DBNull.Value;
                    command.Parameters["@MW_TareWeight2"].Value = item.MW_TareWeight2.HasValue ? (object)item.MW_TareWeight2 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision2"].Value = item.MW_TareWeightPrecision2.HasValue ? (object)item.MW_TareWeightPrecision2 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit2"].Value = item.MW_TareWeightUnit2.HasValue ? (object)item.MW_TareWeightUnit2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight2"].Value = item.MW_SmallestNetWeight2.HasValue ? (object)item.MW_SmallestNetWeight2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision2"].Value = item.MW_SmallestNetWeightPrecision2.HasValue ? (object)item.MW_SmallestNetWeightPrecision2 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit2"].Value = item.MW_SmallestNetWeightUnit2.HasValue ? (object)item.MW_SmallestNetWeightUnit2 : DBNull.Value;
                    command.Parameters["@MW_TareWeight3"].Value = item.MW_TareWeight3.HasValue ? (object)item.MW_TareWeight3 : DBNull.Value;
                    command.Parameters["@MW_TareWeightPrecision3"].Value = item.MW_TareWeightPrecision3.HasValue ? (object)item.MW_TareWeightPrecision3 : DBNull.Value;
                    command.Parameters["@MW_TareWeightUnit3"].Value = item.MW_TareWeightUnit3.HasValue ? (object)item.MW_TareWeightUnit3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeight3"].Value = item.MW_SmallestNetWeight3.HasValue ? (object)item.MW_SmallestNetWeight3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightPrecision3"].Value = item.MW_SmallestNetWeightPrecision3.HasValue ? (object)item.MW_SmallestNetWeightPrecision3 : DBNull.Value;
                    command.Parameters["@MW_SmallestNetWeightUnit3"].Value = item.MW_SmallestNetWeightUnit3.HasValue ? (object)item.MW_SmallestNetWeightUnit3 : DBNull.Value;

                    int count = command.ExecuteNonQuery();
                
                    if (count == 0)
                    {
                        Create(item);
                    }
                    else if (count != 1)
                    {
                        throw new ArgumentOutOfRangeException("item", String.Format(System.Globalization.CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", count));
                    }
                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves a ToleranceProfileEntity object. If the object already exists in the database, it is updated. If not, it is created and inserted.
        /// </summary>
        /// <param name="item">ToleranceProfileEntity object.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(ToleranceProfileEntity item)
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

        /// <summary>
        /// Saves a set of ToleranceProfileEntity objects. If the object already exists in the database, it is updated. If not, it is created and inserted.
        /// </summary>
        /// <remarks>A Command object is created and reused for all the records to improve performance.</remarks>
        /// <param name="items">IList of ToleranceProfileEntity objects.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<ToleranceProfileEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }

        #endregion

        #region Miscellaneous
        /// <summary>
        /// Gets the number of rows in the table
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (IDbCommand command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"ToleranceProfileEntity\"";

                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        #endregion

    }
}
