namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Database;

    ///<summary>
    /// There are no comments for AutomaticDoorSettingsEntityRepository in the schema.
    ///</summary>
    public class AutomaticDoorSettingsEntityRepository : IAutomaticDoorSettingsEntityRepository, IRepository<AutomaticDoorSettingsEntity>
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        /// <summary>
        /// Private constructor disables parameterless constructor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private AutomaticDoorSettingsEntityRepository() { }
        
        /// <summary>
        /// Default constructor that uses a custom CommandFactory
        /// </summary>
        /// <param name="commandFactory">A command factory to create IDbCommands</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public AutomaticDoorSettingsEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
        }

        #region Standard methods
        
        /// <summary>
        /// Returns all entities from database as a collection.
        /// </summary>
        /// <returns>Returns the entities in display order as a collection</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> ToList()
        {
            var items = new List<AutomaticDoorSettingsEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\"";
                ExecuteReader(command, items);
            }

            return items;
        }
        /// <summary>
        /// Returns all entities from database as an array.
        /// </summary>
        /// <returns>Returns the entities in display order as an array</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public AutomaticDoorSettingsEntity[] ToArray()
        {
            var items = ToList();

            return items.ToArray();

        }

        /// <summary>
        /// Returns a list of entities within the specified count
        /// </summary>
        /// <param name="count">The maximum count of entities to return.</param>
        /// <returns>Returns a list of entities within the specified count</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> ToList(int count)
        {
            var items = new List<AutomaticDoorSettingsEntity>();
            using (var command = _commandFactory.CreateCommand())
            {
				command.CommandText = string.Format("SELECT * FROM \"AutomaticDoorSettingsEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, items);
            }

            return items;
        }
        /// <summary>
        /// Returns a list of entites within the given count.
        /// </summary>
        /// <param name="count">count The maximum count of entities to return.</param>
        /// <returns>Returns an array of entities within the specified count</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public  AutomaticDoorSettingsEntity[] ToArray(int count)
        {
            var items = ToList(count);
            return items.ToArray();
        }
        #endregion

        #region Select "BY" Methods

        /// <summary>
        /// Returns a collection of entites by EntityId -  There are no comments for EntityId in the schema..
        /// </summary>
		/// <param name="EntityId">(nullable) - There are no comments for EntityId in the schema.</param>
		/// <returns>Returns a collection of entites by EntityId.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> SelectByEntityId (long? EntityId)
        {
            var items = new List<AutomaticDoorSettingsEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
				if(EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\"=@EntityId";
					_commandFactory.AddParameter(command, "@EntityId", DbType.String);
					command.Parameters["@EntityId"].Value = EntityId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\" IS NULL";
				}

                ExecuteReader(command, items);
            }

            return items;
        }
        /// <summary>
        /// Returns a collection of entites by UserId -  There are no comments for UserId in the schema..
        /// </summary>
		/// <param name="UserId">(nullable) - There are no comments for UserId in the schema.</param>
		/// <returns>Returns a collection of entites by UserId.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> SelectByUserId (long? UserId)
        {
            var items = new List<AutomaticDoorSettingsEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
				if(UserId != null)
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"UserId\"=@UserId";
					_commandFactory.AddParameter(command, "@UserId", DbType.String);
					command.Parameters["@UserId"].Value = UserId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"UserId\" IS NULL";
				}

                ExecuteReader(command, items);
            }

            return items;
        }

        /// <summary>
        /// Returns a collection of entites by EntityId -  There are no comments for EntityId in the schema and the number of records to return..
        /// </summary>
		/// <param name="EntityId">(nullable) - There are no comments for EntityId in the schema.</param>
		/// <param name="count">The maximum count of entities to return.</param>
		/// <returns>Returns a collection of entites by EntityId and the number of records to return.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> SelectByEntityId (long? EntityId, int count)
        {
            var items = new List<AutomaticDoorSettingsEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
				if(EntityId != null)
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\"=@EntityId" +  " ORDER BY \"EntityId\"" + " LIMIT("+count+")";
					_commandFactory.AddParameter(command, "@EntityId", DbType.String);
					command.Parameters["@EntityId"].Value = EntityId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\" IS NULL" +  " ORDER BY \"EntityId\"" + " LIMIT("+count+")";
				}

                ExecuteReader(command, items);
            }

            return items;
        }
        /// <summary>
        /// Returns a collection of entites by UserId -  There are no comments for UserId in the schema and the number of records to return..
        /// </summary>
		/// <param name="UserId">(nullable) - There are no comments for UserId in the schema.</param>
		/// <param name="count">The maximum count of entities to return.</param>
		/// <returns>Returns a collection of entites by UserId and the number of records to return.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<AutomaticDoorSettingsEntity> SelectByUserId (long? UserId, int count)
        {
            var items = new List<AutomaticDoorSettingsEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
				if(UserId != null)
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"UserId\"=@UserId" +  " ORDER BY \"EntityId\"" + " LIMIT("+count+")";
					_commandFactory.AddParameter(command, "@UserId", DbType.String);
					command.Parameters["@UserId"].Value = UserId;
				}
				else
				{
					command.CommandText = "SELECT * FROM \"AutomaticDoorSettingsEntity\" WHERE \"UserId\" IS NULL" +  " ORDER BY \"EntityId\"" + " LIMIT("+count+")";
				}

                ExecuteReader(command, items);
            }

            return items;
        }

        #endregion

#region internal process to return data from DataReader
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(IDbCommand command, List<AutomaticDoorSettingsEntity> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while(reader.Read())
                {
                        var item = new AutomaticDoorSettingsEntity ()
                        {
                            EntityId = Convert.ToInt64(reader["EntityId"]),
                            UserId = (reader.IsDBNull(reader.GetOrdinal("UserId"))) ? default(long?) : Convert.ToInt64(reader["UserId"]),
                            SortOrder = Convert.ToInt64(reader["SortOrder"]),
                            CreatedAt = (DateTime)reader["CreatedAt"],
                            SettingsType = Convert.ToInt32(reader["SettingsType"]),
                            InnerDoorAutomationAperture = (reader.IsDBNull(reader.GetOrdinal("InnerDoorAutomationAperture"))) ? default(int?) : Convert.ToInt32(reader["InnerDoorAutomationAperture"]),
                            DoorMode = Convert.ToInt32(reader["DoorMode"]),
                            DoorAutomationAperture = Convert.ToInt32(reader["DoorAutomationAperture"]),
                            DoorKeyLeftAction = Convert.ToInt32(reader["DoorKeyLeftAction"]),
                            DoorKeyRightAction = Convert.ToInt32(reader["DoorKeyRightAction"]),
                            DoorKeySmartViewAction = Convert.ToInt32(reader["DoorKeySmartViewAction"]),
                            SmartSensLeftAction = Convert.ToInt32(reader["SmartSensLeftAction"]),
                            SmartSensRightAction = Convert.ToInt32(reader["SmartSensRightAction"]),
                            DevicesAction = Convert.ToInt32(reader["DevicesAction"]),
                            TareZeroResultAction = Convert.ToInt32(reader["TareZeroResultAction"])
                        };
                    list.Add(item);
                }
            }
        }

#endregion

#region Create method

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(AutomaticDoorSettingsEntity item)
        {
            item.EntityId = Create(
            	item.UserId
            	, item.SortOrder
            	, item.CreatedAt
            	, item.SettingsType
            	, item.InnerDoorAutomationAperture
            	, item.DoorMode
            	, item.DoorAutomationAperture
            	, item.DoorKeyLeftAction
            	, item.DoorKeyRightAction
            	, item.DoorKeySmartViewAction
            	, item.SmartSensLeftAction
            	, item.SmartSensRightAction
            	, item.DevicesAction
            	, item.TareZeroResultAction            	);
        }
        /// <summary>
        /// Inserts an entity into the database and returns new EntityId
        /// </summary>
		/// <param name="UserId">(nullable) - There are no comments for UserId in the schema.</param>
		/// <param name="SortOrder">(nullable) - </param>
		/// <param name="CreatedAt">(nullable) - </param>
		/// <param name="SettingsType">(nullable) - </param>
		/// <param name="InnerDoorAutomationAperture">(nullable) - </param>
		/// <param name="DoorMode">(nullable) - </param>
		/// <param name="DoorAutomationAperture">(nullable) - </param>
		/// <param name="DoorKeyLeftAction">(nullable) - </param>
		/// <param name="DoorKeyRightAction">(nullable) - </param>
		/// <param name="DoorKeySmartViewAction">(nullable) - </param>
		/// <param name="SmartSensLeftAction">(nullable) - </param>
		/// <param name="SmartSensRightAction">(nullable) - </param>
		/// <param name="DevicesAction">(nullable) - </param>
		/// <param name="TareZeroResultAction">(nullable) - </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public long? Create(long? UserId, long? SortOrder, DateTime? CreatedAt, int? SettingsType, int? InnerDoorAutomationAperture, int? DoorMode, int? DoorAutomationAperture, int? DoorKeyLeftAction, int? DoorKeyRightAction, int? DoorKeySmartViewAction, int? SmartSensLeftAction, int? SmartSensRightAction, int? DevicesAction, int? TareZeroResultAction)
		{
            long? id;
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"AutomaticDoorSettingsEntity\" " + 
					"(\"UserId\", \"SortOrder\", \"CreatedAt\", \"SettingsType\", \"InnerDoorAutomationAperture\", \"DoorMode\", \"DoorAutomationAperture\", \"DoorKeyLeftAction\", \"DoorKeyRightAction\", \"DoorKeySmartViewAction\", \"SmartSensLeftAction\", \"SmartSensRightAction\", \"DevicesAction\", \"TareZeroResultAction\") " + 
					" VALUES (@UserId, @SortOrder, @CreatedAt, @SettingsType, @InnerDoorAutomationAperture, @DoorMode, @DoorAutomationAperture, @DoorKeyLeftAction, @DoorKeyRightAction, @DoorKeySmartViewAction, @SmartSensLeftAction, @SmartSensRightAction, @DevicesAction, @TareZeroResultAction)";

				_commandFactory.AddParameter(command, "@UserId", DbType.String);
				command.Parameters["@UserId"].Value = (UserId == null) ? (object) DBNull.Value : UserId;
				_commandFactory.AddParameter(command, "@SortOrder", DbType.String);
				command.Parameters["@SortOrder"].Value = (SortOrder == null) ? (object) DBNull.Value : SortOrder;
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = (CreatedAt == null) ? (object) DBNull.Value : CreatedAt;
				_commandFactory.AddParameter(command, "@SettingsType", DbType.Int32);
				command.Parameters["@SettingsType"].Value = (SettingsType == null) ? (object) DBNull.Value : SettingsType;
				_commandFactory.AddParameter(command, "@InnerDoorAutomationAperture", DbType.Int32);
				command.Parameters["@InnerDoorAutomationAperture"].Value = (InnerDoorAutomationAperture == null) ? (object) DBNull.Value : InnerDoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorMode", DbType.Int32);
				command.Parameters["@DoorMode"].Value = (DoorMode == null) ? (object) DBNull.Value : DoorMode;
				_commandFactory.AddParameter(command, "@DoorAutomationAperture", DbType.Int32);
				command.Parameters["@DoorAutomationAperture"].Value = (DoorAutomationAperture == null) ? (object) DBNull.Value : DoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorKeyLeftAction", DbType.Int32);
				command.Parameters["@DoorKeyLeftAction"].Value = (DoorKeyLeftAction == null) ? (object) DBNull.Value : DoorKeyLeftAction;
				_commandFactory.AddParameter(command, "@DoorKeyRightAction", DbType.Int32);
				command.Parameters["@DoorKeyRightAction"].Value = (DoorKeyRightAction == null) ? (object) DBNull.Value : DoorKeyRightAction;
				_commandFactory.AddParameter(command, "@DoorKeySmartViewAction", DbType.Int32);
				command.Parameters["@DoorKeySmartViewAction"].Value = (DoorKeySmartViewAction == null) ? (object) DBNull.Value : DoorKeySmartViewAction;
				_commandFactory.AddParameter(command, "@SmartSensLeftAction", DbType.Int32);
				command.Parameters["@SmartSensLeftAction"].Value = (SmartSensLeftAction == null) ? (object) DBNull.Value : SmartSensLeftAction;
				_commandFactory.AddParameter(command, "@SmartSensRightAction", DbType.Int32);
				command.Parameters["@SmartSensRightAction"].Value = (SmartSensRightAction == null) ? (object) DBNull.Value : SmartSensRightAction;
				_commandFactory.AddParameter(command, "@DevicesAction", DbType.Int32);
				command.Parameters["@DevicesAction"].Value = (DevicesAction == null) ? (object) DBNull.Value : DevicesAction;
				_commandFactory.AddParameter(command, "@TareZeroResultAction", DbType.Int32);
				command.Parameters["@TareZeroResultAction"].Value = (TareZeroResultAction == null) ? (object) DBNull.Value : TareZeroResultAction;
				command.ExecuteNonQuery();

                id = _commandFactory.LastInsertRowId;
			}
			return id;
		}
		/// <summary>
        /// Inserts an entity into the database.
        /// </summary>
		/// <param name="EntityId">(nullable) - There are no comments for EntityId in the schema.</param>
		/// <param name="UserId">(nullable) - There are no comments for UserId in the schema.</param>
		/// <param name="SortOrder">(nullable) - </param>
		/// <param name="CreatedAt">(nullable) - </param>
		/// <param name="SettingsType">(nullable) - </param>
		/// <param name="InnerDoorAutomationAperture">(nullable) - </param>
		/// <param name="DoorMode">(nullable) - </param>
		/// <param name="DoorAutomationAperture">(nullable) - </param>
		/// <param name="DoorKeyLeftAction">(nullable) - </param>
		/// <param name="DoorKeyRightAction">(nullable) - </param>
		/// <param name="DoorKeySmartViewAction">(nullable) - </param>
		/// <param name="SmartSensLeftAction">(nullable) - </param>
		/// <param name="SmartSensRightAction">(nullable) - </param>
		/// <param name="DevicesAction">(nullable) - </param>
		/// <param name="TareZeroResultAction">(nullable) - </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
		public void Create(long? EntityId, long? UserId, long? SortOrder, DateTime? CreatedAt, int? SettingsType, int? InnerDoorAutomationAperture, int? DoorMode, int? DoorAutomationAperture, int? DoorKeyLeftAction, int? DoorKeyRightAction, int? DoorKeySmartViewAction, int? SmartSensLeftAction, int? SmartSensRightAction, int? DevicesAction, int? TareZeroResultAction)
		{
			using (var command = _commandFactory.CreateCommand())
			{
				command.CommandText = "INSERT INTO \"AutomaticDoorSettingsEntity\" " + 
					"(\"EntityId\", \"UserId\", \"SortOrder\", \"CreatedAt\", \"SettingsType\", \"InnerDoorAutomationAperture\", \"DoorMode\", \"DoorAutomationAperture\", \"DoorKeyLeftAction\", \"DoorKeyRightAction\", \"DoorKeySmartViewAction\", \"SmartSensLeftAction\", \"SmartSensRightAction\", \"DevicesAction\", \"TareZeroResultAction\") " + 
					" VALUES (@EntityId, @UserId, @SortOrder, @CreatedAt, @SettingsType, @InnerDoorAutomationAperture, @DoorMode, @DoorAutomationAperture, @DoorKeyLeftAction, @DoorKeyRightAction, @DoorKeySmartViewAction, @SmartSensLeftAction, @SmartSensRightAction, @DevicesAction, @TareZeroResultAction)";

				_commandFactory.AddParameter(command, "@EntityId", DbType.String);
				command.Parameters["@EntityId"].Value = (EntityId == null) ? (object) DBNull.Value : EntityId;
				_commandFactory.AddParameter(command, "@UserId", DbType.String);
				command.Parameters["@UserId"].Value = (UserId == null) ? (object) DBNull.Value : UserId;
				_commandFactory.AddParameter(command, "@SortOrder", DbType.String);
				command.Parameters["@SortOrder"].Value = (SortOrder == null) ? (object) DBNull.Value : SortOrder;
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = (CreatedAt == null) ? (object) DBNull.Value : CreatedAt;
				_commandFactory.AddParameter(command, "@SettingsType", DbType.Int32);
				command.Parameters["@SettingsType"].Value = (SettingsType == null) ? (object) DBNull.Value : SettingsType;
				_commandFactory.AddParameter(command, "@InnerDoorAutomationAperture", DbType.Int32);
				command.Parameters["@InnerDoorAutomationAperture"].Value = (InnerDoorAutomationAperture == null) ? (object) DBNull.Value : InnerDoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorMode", DbType.Int32);
				command.Parameters["@DoorMode"].Value = (DoorMode == null) ? (object) DBNull.Value : DoorMode;
				_commandFactory.AddParameter(command, "@DoorAutomationAperture", DbType.Int32);
				command.Parameters["@DoorAutomationAperture"].Value = (DoorAutomationAperture == null) ? (object) DBNull.Value : DoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorKeyLeftAction", DbType.Int32);
				command.Parameters["@DoorKeyLeftAction"].Value = (DoorKeyLeftAction == null) ? (object) DBNull.Value : DoorKeyLeftAction;
				_commandFactory.AddParameter(command, "@DoorKeyRightAction", DbType.Int32);
				command.Parameters["@DoorKeyRightAction"].Value = (DoorKeyRightAction == null) ? (object) DBNull.Value : DoorKeyRightAction;
				_commandFactory.AddParameter(command, "@DoorKeySmartViewAction", DbType.Int32);
				command.Parameters["@DoorKeySmartViewAction"].Value = (DoorKeySmartViewAction == null) ? (object) DBNull.Value : DoorKeySmartViewAction;
				_commandFactory.AddParameter(command, "@SmartSensLeftAction", DbType.Int32);
				command.Parameters["@SmartSensLeftAction"].Value = (SmartSensLeftAction == null) ? (object) DBNull.Value : SmartSensLeftAction;
				_commandFactory.AddParameter(command, "@SmartSensRightAction", DbType.Int32);
				command.Parameters["@SmartSensRightAction"].Value = (SmartSensRightAction == null) ? (object) DBNull.Value : SmartSensRightAction;
				_commandFactory.AddParameter(command, "@DevicesAction", DbType.Int32);
				command.Parameters["@DevicesAction"].Value = (DevicesAction == null) ? (object) DBNull.Value : DevicesAction;
				_commandFactory.AddParameter(command, "@TareZeroResultAction", DbType.Int32);
				command.Parameters["@TareZeroResultAction"].Value = (TareZeroResultAction == null) ? (object) DBNull.Value : TareZeroResultAction;
				command.ExecuteNonQuery();
			}
		}
		/// <summary>
        /// Create many posts using one prepared command.
        /// </summary>
        /// <param name="items">Items to save to the database</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<AutomaticDoorSettingsEntity> items)
        {
            if(items.Any() == false)
            {
                return;
            }
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.Parameters.Clear();
				command.CommandText = "INSERT INTO \"AutomaticDoorSettingsEntity\" " + 
					"(\"UserId\", \"SortOrder\", \"CreatedAt\", \"SettingsType\", \"InnerDoorAutomationAperture\", \"DoorMode\", \"DoorAutomationAperture\", \"DoorKeyLeftAction\", \"DoorKeyRightAction\", \"DoorKeySmartViewAction\", \"SmartSensLeftAction\", \"SmartSensRightAction\", \"DevicesAction\", \"TareZeroResultAction\") " + 
					"VALUES (@UserId, @SortOrder, @CreatedAt, @SettingsType, @InnerDoorAutomationAperture, @DoorMode, @DoorAutomationAperture, @DoorKeyLeftAction, @DoorKeyRightAction, @DoorKeySmartViewAction, @SmartSensLeftAction, @SmartSensRightAction, @DevicesAction, @TareZeroResultAction)";

				_commandFactory.AddParameter(command, "@UserId", DbType.String);
				_commandFactory.AddParameter(command, "@SortOrder", DbType.String);
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@SettingsType", DbType.Int32);
				_commandFactory.AddParameter(command, "@InnerDoorAutomationAperture", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorMode", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorAutomationAperture", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeyLeftAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeyRightAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeySmartViewAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@SmartSensLeftAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@SmartSensRightAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DevicesAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@TareZeroResultAction", DbType.Int32);

                foreach(var item in items)
                {
					command.Parameters["@UserId"].Value = (item.UserId == null) ? (object) DBNull.Value : item.UserId;
					command.Parameters["@SortOrder"].Value = item.SortOrder;
					command.Parameters["@CreatedAt"].Value = item.CreatedAt;
					command.Parameters["@SettingsType"].Value = item.SettingsType;
					command.Parameters["@InnerDoorAutomationAperture"].Value = (item.InnerDoorAutomationAperture == null) ? (object) DBNull.Value : item.InnerDoorAutomationAperture;
					command.Parameters["@DoorMode"].Value = item.DoorMode;
					command.Parameters["@DoorAutomationAperture"].Value = item.DoorAutomationAperture;
					command.Parameters["@DoorKeyLeftAction"].Value = item.DoorKeyLeftAction;
					command.Parameters["@DoorKeyRightAction"].Value = item.DoorKeyRightAction;
					command.Parameters["@DoorKeySmartViewAction"].Value = item.DoorKeySmartViewAction;
					command.Parameters["@SmartSensLeftAction"].Value = item.SmartSensLeftAction;
					command.Parameters["@SmartSensRightAction"].Value = item.SmartSensRightAction;
					command.Parameters["@DevicesAction"].Value = item.DevicesAction;
					command.Parameters["@TareZeroResultAction"].Value = item.TareZeroResultAction;

                    command.ExecuteNonQuery();

					item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }
	#endregion

        #region Delete methods

        /// <summary>
        /// Deletes an a respository object by primary key.
        /// </summary>
        /// <param name="item">
        /// An object that represents the entity to delete
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(AutomaticDoorSettingsEntity item)
        {
            if(item.IsNew)
            {
               throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            }
            
            using (var command = _commandFactory.CreateCommand())
            {
				command.CommandText = "DELETE FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.String);
				command.Parameters["@EntityId"].Value = (item.EntityId == null) ? (object) DBNull.Value : item.EntityId;
                command.ExecuteNonQuery();
            }
        }
        
        /// <summary>
        /// Deletes items using one prepared command. 
        /// </summary>
        /// <param name="items">The items to be deleted from the database.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<AutomaticDoorSettingsEntity> items)
        {
            if(items.Any() == false)
            {
                return;
            }
            
            if(items.Any(i => i.IsNew))
            {
               throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            }
            
            using (var command = _commandFactory.CreateCommand())
            {
				command.CommandText = "DELETE FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\" = @EntityId";
				_commandFactory.AddParameter(command, "@EntityId", DbType.String);
                command.Prepare();
            
                foreach(var item in items)
                {
					command.Parameters["@EntityId"].Value = (item.EntityId == null) ? (object) DBNull.Value : item.EntityId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes records with the given EntityId  -  There are no comments for EntityId in the schema..
        /// </summary>
        /// <param name="EntityId">There are no comments for EntityId in the schema.</param>
        /// <returns>The number of records deleted from the database</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
				command.CommandText = "DELETE FROM \"AutomaticDoorSettingsEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.String);
                command.Parameters["@EntityId"].Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Deletes records with the given UserId  -  There are no comments for UserId in the schema..
        /// </summary>
        /// <param name="UserId">There are no comments for UserId in the schema.</param>
        /// <returns>The number of records deleted from the database</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByUserId(long UserId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
				command.CommandText = "DELETE FROM \"AutomaticDoorSettingsEntity\" WHERE \"UserId\"=@UserId";
                _commandFactory.AddParameter(command, "@UserId", DbType.String);
                command.Parameters["@UserId"].Value = UserId;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes all rows from the table.
        /// </summary>
        /// <returns>The number of records deleted from the database</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"AutomaticDoorSettingsEntity\"";
                return command.ExecuteNonQuery();
            }
        }
        #endregion

        #region Save methods
        /// <summary>
        /// Updates an item; inserts it when no row was updated
        /// </summary>
        /// <param name="item">Saves an item into the database</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(AutomaticDoorSettingsEntity item)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText =  "UPDATE \"AutomaticDoorSettingsEntity\" SET" + 
					" \"UserId\" = @UserId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"SettingsType\" = @SettingsType, \"InnerDoorAutomationAperture\" = @InnerDoorAutomationAperture, \"DoorMode\" = @DoorMode, \"DoorAutomationAperture\" = @DoorAutomationAperture, \"DoorKeyLeftAction\" = @DoorKeyLeftAction, \"DoorKeyRightAction\" = @DoorKeyRightAction, \"DoorKeySmartViewAction\" = @DoorKeySmartViewAction, \"SmartSensLeftAction\" = @SmartSensLeftAction, \"SmartSensRightAction\" = @SmartSensRightAction, \"DevicesAction\" = @DevicesAction, \"TareZeroResultAction\" = @TareZeroResultAction" + 
					" WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, "@EntityId", DbType.String);
				command.Parameters["@EntityId"].Value = (item.EntityId == null) ? (object) DBNull.Value : item.EntityId;
				_commandFactory.AddParameter(command, "@UserId", DbType.String);
				command.Parameters["@UserId"].Value = (item.UserId == null) ? (object) DBNull.Value : item.UserId;
				_commandFactory.AddParameter(command, "@SortOrder", DbType.String);
				command.Parameters["@SortOrder"].Value = item.SortOrder;
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				command.Parameters["@CreatedAt"].Value = item.CreatedAt;
				_commandFactory.AddParameter(command, "@SettingsType", DbType.Int32);
				command.Parameters["@SettingsType"].Value = item.SettingsType;
				_commandFactory.AddParameter(command, "@InnerDoorAutomationAperture", DbType.Int32);
				command.Parameters["@InnerDoorAutomationAperture"].Value = (item.InnerDoorAutomationAperture == null) ? (object) DBNull.Value : item.InnerDoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorMode", DbType.Int32);
				command.Parameters["@DoorMode"].Value = item.DoorMode;
				_commandFactory.AddParameter(command, "@DoorAutomationAperture", DbType.Int32);
				command.Parameters["@DoorAutomationAperture"].Value = item.DoorAutomationAperture;
				_commandFactory.AddParameter(command, "@DoorKeyLeftAction", DbType.Int32);
				command.Parameters["@DoorKeyLeftAction"].Value = item.DoorKeyLeftAction;
				_commandFactory.AddParameter(command, "@DoorKeyRightAction", DbType.Int32);
				command.Parameters["@DoorKeyRightAction"].Value = item.DoorKeyRightAction;
				_commandFactory.AddParameter(command, "@DoorKeySmartViewAction", DbType.Int32);
				command.Parameters["@DoorKeySmartViewAction"].Value = item.DoorKeySmartViewAction;
				_commandFactory.AddParameter(command, "@SmartSensLeftAction", DbType.Int32);
				command.Parameters["@SmartSensLeftAction"].Value = item.SmartSensLeftAction;
				_commandFactory.AddParameter(command, "@SmartSensRightAction", DbType.Int32);
				command.Parameters["@SmartSensRightAction"].Value = item.SmartSensRightAction;
				_commandFactory.AddParameter(command, "@DevicesAction", DbType.Int32);
				command.Parameters["@DevicesAction"].Value = item.DevicesAction;
				_commandFactory.AddParameter(command, "@TareZeroResultAction", DbType.Int32);
				command.Parameters["@TareZeroResultAction"].Value = item.TareZeroResultAction;

                var rowCount = command.ExecuteNonQuery();

                if(rowCount == 0)
                {
                    Create(item);
                }
                else if(rowCount != 1)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowCount);
                    throw new ArgumentOutOfRangeException("item", message);
                }
            }
        }

        /// <summary>
        /// Update many posts using one prepared command.
        /// </summary>
        /// <param name="items">Items to save to the database</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<AutomaticDoorSettingsEntity> items)
        {
            if(items.Any() == false)
            {
                return;
            }
            
            using (var command = _commandFactory.CreateCommand())
            {
                                    command.CommandText =  "UPDATE \"AutomaticDoorSettingsEntity\" SET" + 
					" \"UserId\" = @UserId, \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"SettingsType\" = @SettingsType, \"InnerDoorAutomationAperture\" = @InnerDoorAutomationAperture, \"DoorMode\" = @DoorMode, \"DoorAutomationAperture\" = @DoorAutomationAperture, \"DoorKeyLeftAction\" = @DoorKeyLeftAction, \"DoorKeyRightAction\" = @DoorKeyRightAction, \"DoorKeySmartViewAction\" = @DoorKeySmartViewAction, \"SmartSensLeftAction\" = @SmartSensLeftAction, \"SmartSensRightAction\" = @SmartSensRightAction, \"DevicesAction\" = @DevicesAction, \"TareZeroResultAction\" = @TareZeroResultAction" + 
					" WHERE \"EntityId\" = @EntityId";

				_commandFactory.AddParameter(command, "@EntityId", DbType.String);
				_commandFactory.AddParameter(command, "@UserId", DbType.String);
				_commandFactory.AddParameter(command, "@SortOrder", DbType.String);
				_commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
				_commandFactory.AddParameter(command, "@SettingsType", DbType.Int32);
				_commandFactory.AddParameter(command, "@InnerDoorAutomationAperture", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorMode", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorAutomationAperture", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeyLeftAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeyRightAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DoorKeySmartViewAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@SmartSensLeftAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@SmartSensRightAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@DevicesAction", DbType.Int32);
				_commandFactory.AddParameter(command, "@TareZeroResultAction", DbType.Int32);

                command.Prepare();

                foreach(var item in items)
                {
					command.Parameters["@EntityId"].Value = (item.EntityId == null) ? (object) DBNull.Value : item.EntityId;
					command.Parameters["@UserId"].Value = (item.UserId == null) ? (object) DBNull.Value : item.UserId;
					command.Parameters["@SortOrder"].Value = item.SortOrder;
					command.Parameters["@CreatedAt"].Value = item.CreatedAt;
					command.Parameters["@SettingsType"].Value = item.SettingsType;
					command.Parameters["@InnerDoorAutomationAperture"].Value = (item.InnerDoorAutomationAperture == null) ? (object) DBNull.Value : item.InnerDoorAutomationAperture;
					command.Parameters["@DoorMode"].Value = item.DoorMode;
					command.Parameters["@DoorAutomationAperture"].Value = item.DoorAutomationAperture;
					command.Parameters["@DoorKeyLeftAction"].Value = item.DoorKeyLeftAction;
					command.Parameters["@DoorKeyRightAction"].Value = item.DoorKeyRightAction;
					command.Parameters["@DoorKeySmartViewAction"].Value = item.DoorKeySmartViewAction;
					command.Parameters["@SmartSensLeftAction"].Value = item.SmartSensLeftAction;
					command.Parameters["@SmartSensRightAction"].Value = item.SmartSensRightAction;
					command.Parameters["@DevicesAction"].Value = item.DevicesAction;
					command.Parameters["@TareZeroResultAction"].Value = item.TareZeroResultAction;

                    var rowCount = command.ExecuteNonQuery();

                    if(rowCount == 0)
                    {
                        Create(item);
                    }
                    else if(rowCount != 1)
                    {
                        var message = string.Format(CultureInfo.InvariantCulture, "Updated {0} item(s) in the database!", rowCount);
                        throw new ArgumentOutOfRangeException("item", message);
                    }
                }
            }       
        }

        /// <summary>
        /// Saves the item. An update will be done if the items's
        /// IsNew property is false otherwise an insert will be done.
        /// </summary>
        /// <param name="item">An object deriving from IDbProxy</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(AutomaticDoorSettingsEntity item)
        {
            if(item.IsNew)
            {
                Create(item);
                return;
            }
            Update(item);
        }
        
        /// <summary>
        /// Saves a collection of items: existing ones are updated, new ones inserted.
        /// </summary>
        /// <param name="items">Collection of objects deriving from IDbProxy</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<AutomaticDoorSettingsEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }
        #endregion
        /// <summary>
        /// Returns the number of records in the data store.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"AutomaticDoorSettingsEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
