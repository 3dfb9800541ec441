/*
 * Maps rows of the RoutineTestEntity table to RoutineTestEntity objects and back, building every
 * SQL statement as text with typed parameters that come from one injected command factory. Reads
 * go through the ToList, ToArray and SelectBy methods, and each of them hands its prepared command
 * to the shared ExecuteReader helper, which turns the rows into objects. Writes go through the
 * Create, Update, Delete and Save methods. Save sends each item to the private Create or Update by
 * its IsNew flag. A private Update that matches no row falls back to the private Create, which
 * writes the new key back onto the item from the factory's LastInsertRowId.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Implementation class of the IRoutineTestEntityRepository
	/// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
    public  class RoutineTestEntityRepository : PRIRONOR.Spectra.Database.IRepository<RoutineTestEntity>, IRoutineTestEntityRepository
	{
		
	    /// <summary>
	    /// The only state the repository holds. Every method asks it for a fresh command, adds each
	    /// parameter through it, and the insert paths read the new key from its LastInsertRowId.
	    /// Because every method creates and disposes its own command, calls share nothing but this
	    /// factory.
	    /// </summary>
	    private readonly global::PRIRONOR.Spectra.Database.ICommandFactory _commandFactory;

		
		/// <summary>
		/// Hide the default constructor
		/// </summary>
		private RoutineTestEntityRepository()
		{
		}

		
		/// <summary>
		/// Main constructor
		/// </summary>
		/// <param name="commandFactory">The command factory.</param>
		public RoutineTestEntityRepository(PRIRONOR.Spectra.Database.ICommandFactory commandFactory)
		{
			// The factory passes through ParameterHelper.ThrowIfNull together with its parameter
			// name, and whatever the helper returns is kept. The parameterless constructor is
			// private, so code outside the class can only build an instance through this one.
			this._commandFactory = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(commandFactory, "commandFactory");
		}
		
		
		/// <summary>
		/// Selects all instances
		/// </summary>
		/// <returns>A list of entries</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> ToList()
		{
			// The list starts empty and ExecuteReader fills it. An empty table gives back an empty
			// collection, not null.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			// The using block disposes the command after ExecuteReader has opened, read and closed
			// its reader, so the command always outlives the reader it produced.
			using (var command = _commandFactory.CreateCommand())
			{
                // This query has no ORDER BY, so the rows come back in whatever order the database
                // yields. Only the overloads that take a count sort by EntityId.
                command.CommandText = @"SELECT * FROM ""RoutineTestEntity""";
				// ExecuteReader appends to the list it is given, one entity per row, in the order
				// the reader returns the rows.
				this.ExecuteReader(command, result);
			}
			// The concrete List is returned through the ICollection interface, so callers can add
			// to it or remove from it without touching the database.
			return result;
		}
		
		
		/// <summary>
		/// Selects all instances, and return them as an array.
		/// </summary>
		/// <returns>An array of entries</returns>
		public RoutineTestEntity[] ToArray()
		{
			// Reuses the unlimited query and then copies the list into a new array, so the rows
			// are materialised twice, once as the list and once as the array.
			var result = this.ToList();
			// The array has exactly as many elements as the query returned rows, and zero when the
			// table is empty.
			return result.ToArray();
		}

		
		/// <summary>
		/// Selects the limited number of instances ordered correctly
		/// </summary>
		/// <param name="count">The maximum number of rows to get.</param>
		/// <returns>A list of entries</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> ToList(int count)
		{
			// A fresh list per call, filled only by the limited query below.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			// The command's lifetime is bound to this using block, just as in the unlimited
			// ToList.
			using (var command = _commandFactory.CreateCommand())
			{
                // The count is formatted straight into the SQL text rather than bound as a
                // parameter. For example, count 10 yields SELECT * FROM "RoutineTestEntity" ORDER
                // BY "EntityId" LIMIT(10), which returns the ten rows with the lowest EntityId.
                // Ordering by the key makes the cut repeatable between calls.
                command.CommandText = string.Format(@"SELECT * FROM ""RoutineTestEntity"" ORDER BY ""EntityId"" LIMIT({0}) ", count);
				// Rows are mapped in the EntityId order that the ORDER BY clause fixes.
				this.ExecuteReader(command, result);
			}
			// Holds at most count entities, and fewer when the table is smaller.
			return result;
		}
		
		
		/// <summary>
		/// Selects the limited number of instances ordered correctly, and return them as an array
		/// </summary>
		/// <param name="count">The maximum number of rows to get.</param>
		/// <returns>An array of entries</returns>
		public RoutineTestEntity[] ToArray(int count)
		{
			// Delegates to the limited ToList, so the array follows the same EntityId order and
			// limit.
			var result = this.ToList(count);
			// For example, count 3 on a table of two rows yields an array of length 2.
			return result.ToArray();
		}

        
		/// <summary>
		/// Selects by the EntityId.
		/// </summary>
		/// <remarks>An instance if the selection is unique, otherwise the collection of items selected</remarks>
		/// <returns>The instances</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> SelectByEntityId(global::System.Nullable<long> EntityId)
		{
			// Even a key lookup returns a collection. It is empty when nothing matches and
			// otherwise holds every row the WHERE clause selects.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			
			// One command per call, disposed when the lookup ends.
			using (var command = _commandFactory.CreateCommand())
			{
				// SQL equality with NULL never matches a row, so a null argument cannot use the
				// parameterised = form. It switches to the IS NULL text instead.
				if (EntityId.HasValue)
				{
			        // The key is bound as @EntityId and is never spliced into the text.
			        command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""EntityId""=@EntityId";
				    // The factory creates and attaches the parameter. The next line looks it up by
				    // name and casts it to IDataParameter to set its value. Every method in this
				    // class binds its values in this two-step way.
				    this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
				    ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    // No parameter is added on this branch. The null case is written into the SQL
                    // text itself.
                    command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""EntityId"" IS NULL";
                }
				// Both branches end up here, so the mapping of rows is the same whichever WHERE
				// clause was chosen.
				this.ExecuteReader(command, result);
			}
			// For example, EntityId 42 returns a list with the row whose key is 42, or an empty
			// list when no such row exists.
			return result;
		}

        
		/// <summary>
		/// Selects by the Name.
		/// </summary>
		/// <remarks>An instance if the selection is unique, otherwise the collection of items selected</remarks>
		/// <returns>The instances</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> SelectByName(string Name)
		{
			// As with SelectByEntityId, a list is returned even when at most one row is expected.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			
			// The command is scoped to this lookup and disposed at its end.
			using (var command = _commandFactory.CreateCommand())
			{
				// A null name selects the rows whose Name column is NULL. A non-null name must
				// equal the stored value, and the database's own comparison rules decide matters
				// such as case.
				if (Name != null)
				{
			        // The name travels as the @Name parameter, typed DbType.String below.
			        command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""Name""=@Name";
				    this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
				    ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = Name;
                }
                else
                {
                    // Like the null key case, the IS NULL test is written into the text and no
                    // parameter is added.
                    command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""Name"" IS NULL";
                }
				// The same ExecuteReader fills the list, so all the SelectBy methods share one
				// column mapping.
				this.ExecuteReader(command, result);
			}
			// Holds every row with that name, so it may contain several entities if more than one
			// row shares the name.
			return result;
		}

        
		/// <summary>
		/// Selects by the EntityId.
		/// </summary>
		/// <remarks>An instance if the selection is unique, otherwise the collection of items selected</remarks>
		/// <param name="count">The maximum number of rows to get.</param>
		/// <returns>The instances</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> SelectByEntityId(global::System.Nullable<long> EntityId, int count)
		{
			// This overload combines the key filter with the same ordering and limit that
			// ToList(count) uses.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			
			// A new command per call, as elsewhere in the class.
			using (var command = _commandFactory.CreateCommand())
			{
				// The HasValue split is again needed because comparing a column with a NULL
				// parameter matches nothing.
				if (EntityId.HasValue)
				{
			        // The count is concatenated into the text. For example, EntityId 7 and count 1
			        // give ... WHERE "EntityId"=@EntityId ORDER BY "EntityId" LIMIT(1), while the
			        // key itself stays a bound parameter.
			        command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
				    this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
				    ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
                }
                else
                {
                    // When the key is null, the same ORDER BY and LIMIT suffix is added to the IS
                    // NULL filter.
                    command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }
				// The shared reader helper maps the rows that remain after the limit.
				this.ExecuteReader(command, result);
			}
			// Contains at most count entities.
			return result;
		}

        
		/// <summary>
		/// Selects by the Name.
		/// </summary>
		/// <remarks>An instance if the selection is unique, otherwise the collection of items selected</remarks>
		/// <param name="count">The maximum number of rows to get.</param>
		/// <returns>The instances</returns>
		public global::System.Collections.Generic.ICollection<RoutineTestEntity> SelectByName(string Name, int count)
		{
			// The name-filtered counterpart of the limited key lookup. Matching rows are sorted by
			// EntityId and cut to count.
			var result = new global::System.Collections.Generic.List<RoutineTestEntity>();
			
			// The command lives only for this call.
			using (var command = _commandFactory.CreateCommand())
			{
				// Null selects the rows with a NULL Name, and any other value is compared for
				// equality.
				if (Name != null)
				{
			        // For example, Name "A" and count 5 return the five matching rows with the
			        // lowest EntityId values.
			        command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""Name""=@Name ORDER BY ""EntityId"" LIMIT(" + count + ")";
				    this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
				    ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = Name;
                }
                else
                {
                    // The null-name branch carries the same ORDER BY "EntityId" LIMIT suffix, with
                    // the count concatenated in.
                    command.CommandText = @"SELECT * FROM ""RoutineTestEntity"" WHERE ""Name"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";
                }
				// The rows are appended in key order because of the ORDER BY above.
				this.ExecuteReader(command, result);
			}
			// An empty list means that no row with that name exists.
			return result;
		}

		/// <summary>
		/// Execute a datareader, and populates the result list with the returned data
		/// </summary>
		private void ExecuteReader(global::System.Data.IDbCommand command, global::System.Collections.Generic.List<RoutineTestEntity> list)
		{
			// Every read method funnels through here. The reader is opened on the caller's command
			// and disposed when the loop ends or a mapping throws, and the command itself remains
			// the caller's to dispose.
			using (var reader = command.ExecuteReader())
			{
				// Process the reader
				while (reader.Read())
				{
					// Each column is looked up by name, so the order of the table's columns does
					// not matter, but each name used here must exist in the result. Integer
					// columns go through Convert.ToInt32 or ToInt64, which accepts any numeric
					// boxed type the provider returns. DateTime and Boolean columns are unboxed
					// with direct casts, which need exactly that boxed type. Nullable columns are
					// tested with IsDBNull first. Name uses the as cast, which turns DBNull into
					// null. A DBNull in a column mapped without that guard throws
					// InvalidCastException.
					var data = new RoutineTestEntity
	                               {
                        EntityId = Convert.ToInt64(reader["EntityId"]),
                        SortOrder = Convert.ToInt64(reader["SortOrder"]),
                        CreatedAt = (global::System.DateTime) reader["CreatedAt"],
                        TestType = Convert.ToInt32(reader["TestType"]),
                        Name = reader["Name"] as string,
                        IsEnabled = (global::System.Boolean) reader["IsEnabled"],
                        LastExecuted = 
			                reader.IsDBNull(reader.GetOrdinal("LastExecuted")) ?  
				                (global::System.Nullable<global::System.DateTime>)null : 
				                (global::System.Nullable<global::System.DateTime>) reader["LastExecuted"],
                        LastExecutedSuccessfully = 
			                reader.IsDBNull(reader.GetOrdinal("LastExecutedSuccessfully")) ?  
				                (global::System.Nullable<global::System.DateTime>)null : 
				                (global::System.Nullable<global::System.DateTime>) reader["LastExecutedSuccessfully"],
                        LastResult = 
			                reader.IsDBNull(reader.GetOrdinal("LastResult")) ?  
				                (global::System.Nullable<global::System.Int32>)null : 
				                (global::System.Nullable<global::System.Int32>)Convert.ToInt32(reader["LastResult"]),
                        UseActualWeight = (global::System.Boolean) reader["UseActualWeight"],
                        ShowInstructionBefore = (global::System.Boolean) reader["ShowInstructionBefore"],
                        ShowInstructionAfterError = (global::System.Boolean) reader["ShowInstructionAfterError"],
                        Frequency = Convert.ToInt32(reader["Frequency"]),
                        MinimalFrequency = Convert.ToInt32(reader["MinimalFrequency"]),
                        StartTime = (global::System.DateTime) reader["StartTime"],
                        Weekday = Convert.ToInt32(reader["Weekday"]),
                        WeekdayOccurrence = Convert.ToInt32(reader["WeekdayOccurrence"]),
                        NotificationTime = Convert.ToInt32(reader["NotificationTime"]),
                        NotificationInterval = Convert.ToInt32(reader["NotificationInterval"]),
                        LockOnError = (global::System.Boolean) reader["LockOnError"],
                        RetryCount = Convert.ToInt32(reader["RetryCount"]),
                        RemainingRetryCount = Convert.ToInt32(reader["RemainingRetryCount"]),
                        IsGWPTest = (global::System.Boolean) reader["IsGWPTest"],
                        PrintToStrip = (global::System.Boolean) reader["PrintToStrip"],
                        PrintToOffice = (global::System.Boolean) reader["PrintToOffice"],
                        PrintToPDF = (global::System.Boolean) reader["PrintToPDF"],
                        Export = (global::System.Boolean) reader["Export"],
                        RepetitionCount = 
			                reader.IsDBNull(reader.GetOrdinal("RepetitionCount")) ?  
				                (global::System.Nullable<global::System.Int32>)null : 
				                (global::System.Nullable<global::System.Int32>)Convert.ToInt32(reader["RepetitionCount"]),
                        Revision = Convert.ToInt32(reader["Revision"]),
                        ExternalId = 
			                reader.IsDBNull(reader.GetOrdinal("ExternalId")) ?  
				                (global::System.Nullable<global::System.Guid>)null : 
				                (global::System.Nullable<global::System.Guid>) reader["ExternalId"],
                        ModificationId = 
			                reader.IsDBNull(reader.GetOrdinal("ModificationId")) ?  
				                (global::System.Nullable<global::System.Guid>)null : 
				                (global::System.Nullable<global::System.Guid>) reader["ModificationId"],
                        Automation = 
			                reader.IsDBNull(reader.GetOrdinal("Automation")) ?  
				                (global::System.Nullable<global::System.Int32>)null : 
				                (global::System.Nullable<global::System.Int32>) Convert.ToInt32(reader["Automation"]),
                        ProtocolConfiguration = reader.IsDBNull(reader.GetOrdinal("ProtocolConfiguration")) ? null : reader["ProtocolConfiguration"] as string,
                        ProtocolTitle = reader.IsDBNull(reader.GetOrdinal("ProtocolTitle")) ? null : reader["ProtocolTitle"] as string,
                    };
					// The entity is appended only once every column has been mapped, so a row
					// whose mapping throws is never added.
					list.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Create a new item
		/// </summary>
		/// <param name="item">The new item data.</param>
		private void Create(RoutineTestEntity item)
		{
			// Create the item
			item.EntityId = this.Create(item.SortOrder, item.CreatedAt, item.TestType, item.Name, item.IsEnabled, item.LastExecuted, item.LastExecutedSuccessfully, item.LastResult, item.UseActualWeight, item.ShowInstructionBefore, item.ShowInstructionAfterError, item.Frequency, item.MinimalFrequency, item.StartTime, item.Weekday, item.WeekdayOccurrence, item.NotificationTime, item.NotificationInterval, item.LockOnError, item.RetryCount, item.RemainingRetryCount, item.IsGWPTest, item.PrintToStrip, item.PrintToOffice, item.PrintToPDF, item.Export, item.RepetitionCount, item.Revision, item.ExternalId, item.ModificationId, item.Automation, item.ProtocolConfiguration, item.ProtocolTitle);
		}
		
		
		
		/// <summary>
		/// Create a new item
		/// </summary>
        /// <param name="SortOrder">Parameter reference for SortOrder</param>
        /// <param name="CreatedAt">Parameter reference for CreatedAt</param>
        /// <param name="TestType">Parameter reference for TestType</param>
        /// <param name="Name">Parameter reference for Name</param>
        /// <param name="IsEnabled">Parameter reference for IsEnabled</param>
        /// <param name="LastExecuted">Parameter reference for LastExecuted</param>
        /// <param name="LastExecutedSuccessfully">Parameter reference for LastExecutedSuccessfully</param>
        /// <param name="LastResult">Parameter reference for LastResult</param>
        /// <param name="UseActualWeight">Parameter reference for UseActualWeight</param>
        /// <param name="ShowInstructionBefore">Parameter reference for ShowInstructionBefore</param>
        /// <param name="ShowInstructionAfterError">Parameter reference for ShowInstructionAfterError</param>
        /// <param name="Frequency">Parameter reference for Frequency</param>
        /// <param name="MinimalFrequency">Parameter reference for MinimalFrequency</param>
        /// <param name="StartTime">Parameter reference for StartTime</param>
        /// <param name="Weekday">Parameter reference for Weekday</param>
        /// <param name="WeekdayOccurrence">Parameter reference for WeekdayOccurrence</param>
        /// <param name="NotificationTime">Parameter reference for NotificationTime</param>
        /// <param name="NotificationInterval">Parameter reference for NotificationInterval</param>
        /// <param name="LockOnError">Parameter reference for LockOnError</param>
        /// <param name="RetryCount">Parameter reference for RetryCount</param>
        /// <param name="RemainingRetryCount">Parameter reference for RemainingRetryCount</param>
        /// <param name="IsGWPTest">Parameter reference for IsGWPTest</param>
        /// <param name="PrintToStrip">Parameter reference for PrintToStrip</param>
        /// <param name="PrintToOffice">Parameter reference for PrintToOffice</param>
        /// <param name="PrintToPDF">Parameter reference for PrintToPDF</param>
        /// <param name="Export">Parameter reference for Export</param>
        /// <param name="RepetitionCount">Parameter reference for RepetitionCount</param>
        /// <param name="Revision">Parameter reference for Revision</param>
        /// <param name="ExternalId">Parameter reference for ExternalId</param>
        /// <param name="ModificationId">Parameter reference for ModificationId</param>
        /// <param name="Automation">Parameter reference for Automation</param>
        /// <param name="ProtocolConfiguration">Parameter reference for ProtocolConfiguration</param>
        /// <param name="ProtocolTitle">Parameter reference for ProtocolTitle</param>
		/// <returns>Created EntityId value</returns>
		public global::System.Nullable<long> Create(global::System.Nullable<long> SortOrder, global::System.Nullable<global::System.DateTime> CreatedAt, global::System.Nullable<global::System.Int32> TestType, string Name, global::System.Nullable<global::System.Boolean> IsEnabled, global::System.Nullable<global::System.DateTime> LastExecuted, global::System.Nullable<global::System.DateTime> LastExecutedSuccessfully, global::System.Nullable<global::System.Int32> LastResult, global::System.Nullable<global::System.Boolean> UseActualWeight, global::System.Nullable<global::System.Boolean> ShowInstructionBefore, global::System.Nullable<global::System.Boolean> ShowInstructionAfterError, global::System.Nullable<global::System.Int32> Frequency, global::System.Nullable<global::System.Int32> MinimalFrequency, global::System.Nullable<global::System.DateTime> StartTime, global::System.Nullable<global::System.Int32> Weekday, global::System.Nullable<global::System.Int32> WeekdayOccurrence, global::System.Nullable<global::System.Int32> NotificationTime, global::System.Nullable<global::System.Int32> NotificationInterval, global::System.Nullable<global::System.Boolean> LockOnError, global::System.Nullable<global::System.Int32> RetryCount, global::System.Nullable<global::System.Int32> RemainingRetryCount, global::System.Nullable<global::System.Boolean> IsGWPTest, global::System.Nullable<global::System.Boolean> PrintToStrip, global::System.Nullable<global::System.Boolean> PrintToOffice, global::System.Nullable<global::System.Boolean> PrintToPDF, global::System.Nullable<global::System.Boolean> Export, global::System.Nullable<global::System.Int32> RepetitionCount, global::System.Nullable<global::System.Int32> Revision, global::System.Nullable<global::System.Guid> ExternalId, global::System.Nullable<global::System.Guid> ModificationId, global::System.Nullable<global::System.Int32> Automation, string ProtocolConfiguration, string ProtocolTitle)
		{
			// Check the fields
			if (Name != null)
			    if (Name.Length > 32)
				    throw new ArgumentException("Max length for Name is 32");

			// Together with the Name check above, these guards run before any command is created,
			// so a value that is too long writes nothing. For example, a 257-character
			// ProtocolConfiguration throws ArgumentException, while exactly 256 passes. A null
			// string skips its check and is later bound as DBNull.
			if (ProtocolConfiguration != null)
			    if (ProtocolConfiguration.Length > 256)
				    throw new ArgumentException("Max length for ProtocolConfiguration is 256");

			// ProtocolTitle has the same 32-character ceiling as Name. A 33-character title throws
			// here.
			if (ProtocolTitle != null)
			    if (ProtocolTitle.Length > 32)
				    throw new ArgumentException("Max length for ProtocolTitle is 32");

            // This will hold the key the database assigned. EntityId is absent from the INSERT
            // column list, so the database generates it.
            long? result;
			// One command carries the whole insert and is disposed when the method returns.
			using (var command = _commandFactory.CreateCommand())
			{
                // Prepare the SQL statement
                command.CommandText = @"INSERT INTO ""RoutineTestEntity"" (""SortOrder"", ""CreatedAt"", ""TestType"", ""Name"", ""IsEnabled"", ""LastExecuted"", ""LastExecutedSuccessfully"", ""LastResult"", ""UseActualWeight"", ""ShowInstructionBefore"", ""ShowInstructionAfterError"", ""Frequency"", ""MinimalFrequency"", ""StartTime"", ""Weekday"", ""WeekdayOccurrence"", ""NotificationTime"", ""NotificationInterval"", ""LockOnError"", ""RetryCount"", ""RemainingRetryCount"", ""IsGWPTest"", ""PrintToStrip"", ""PrintToOffice"", ""PrintToPDF"", ""Export"", ""RepetitionCount"", ""Revision"", ""ExternalId"", ""ModificationId"", ""Automation"", ""ProtocolConfiguration"", ""ProtocolTitle"") " +
" VALUES (@SortOrder, @CreatedAt, @TestType, @Name, @IsEnabled, @LastExecuted, @LastExecutedSuccessfully, @LastResult, @UseActualWeight, @ShowInstructionBefore, @ShowInstructionAfterError, @Frequency, @MinimalFrequency, @StartTime, @Weekday, @WeekdayOccurrence, @NotificationTime, @NotificationInterval, @LockOnError, @RetryCount, @RemainingRetryCount, @IsGWPTest, @PrintToStrip, @PrintToOffice, @PrintToPDF, @Export, @RepetitionCount, @Revision, @ExternalId, @ModificationId, @Automation, @ProtocolConfiguration, @ProtocolTitle)";

	            // Add the parameters
	            this._commandFactory.AddParameter(command, "@SortOrder", global::System.Data.DbType.Int64);
	            ((global::System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object) SortOrder : global::System.DBNull.Value;
	            // Each nullable argument is bound as its boxed value when it has one and as
	            // DBNull.Value otherwise, so the provider receives a database NULL rather than a
	            // null reference. The same pattern repeats for every following parameter.
	            this._commandFactory.AddParameter(command, "@CreatedAt", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object) CreatedAt : global::System.DBNull.Value;
	            // TestType is typed as Int32 here, which matches the Convert.ToInt32 that
	            // ExecuteReader uses when reading the column back.
	            this._commandFactory.AddParameter(command, "@TestType", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@TestType"]).Value = TestType.HasValue ? (object) TestType : global::System.DBNull.Value;
	            // Strings use the null-coalescing form instead of HasValue. A null Name becomes
	            // DBNull.Value, and any other name is bound as it stands.
	            this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = (object) Name ?? global::System.DBNull.Value;
	            // Boolean columns are typed DbType.Boolean. ExecuteReader later unboxes them with
	            // a direct Boolean cast.
	            this._commandFactory.AddParameter(command, "@IsEnabled", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@IsEnabled"]).Value = IsEnabled.HasValue ? (object) IsEnabled : global::System.DBNull.Value;
	            // LastExecuted may be left unset, and the reader side checks IsDBNull for this
	            // column before it casts.
	            this._commandFactory.AddParameter(command, "@LastExecuted", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastExecuted"]).Value = LastExecuted.HasValue ? (object) LastExecuted : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LastExecutedSuccessfully", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastExecutedSuccessfully"]).Value = LastExecutedSuccessfully.HasValue ? (object) LastExecutedSuccessfully : global::System.DBNull.Value;
	            // LastResult is one of the nullable integer columns that ExecuteReader reads back
	            // as a nullable Int32.
	            this._commandFactory.AddParameter(command, "@LastResult", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastResult"]).Value = LastResult.HasValue ? (object) LastResult : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@UseActualWeight", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@UseActualWeight"]).Value = UseActualWeight.HasValue ? (object) UseActualWeight : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ShowInstructionBefore", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionBefore"]).Value = ShowInstructionBefore.HasValue ? (object) ShowInstructionBefore : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ShowInstructionAfterError", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionAfterError"]).Value = ShowInstructionAfterError.HasValue ? (object) ShowInstructionAfterError : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Frequency", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Frequency"]).Value = Frequency.HasValue ? (object) Frequency : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@MinimalFrequency", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@MinimalFrequency"]).Value = MinimalFrequency.HasValue ? (object) MinimalFrequency : global::System.DBNull.Value;
	            // StartTime is optional here, yet ExecuteReader casts it straight to DateTime, so
	            // a row written with a null StartTime cannot be read back through this class.
	            this._commandFactory.AddParameter(command, "@StartTime", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@StartTime"]).Value = StartTime.HasValue ? (object) StartTime : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Weekday", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Weekday"]).Value = Weekday.HasValue ? (object) Weekday : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@WeekdayOccurrence", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@WeekdayOccurrence"]).Value = WeekdayOccurrence.HasValue ? (object) WeekdayOccurrence : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@NotificationTime", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@NotificationTime"]).Value = NotificationTime.HasValue ? (object) NotificationTime : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@NotificationInterval", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@NotificationInterval"]).Value = NotificationInterval.HasValue ? (object) NotificationInterval : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LockOnError", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@LockOnError"]).Value = LockOnError.HasValue ? (object) LockOnError : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@RetryCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RetryCount"]).Value = RetryCount.HasValue ? (object) RetryCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@RemainingRetryCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RemainingRetryCount"]).Value = RemainingRetryCount.HasValue ? (object) RemainingRetryCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@IsGWPTest", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@IsGWPTest"]).Value = IsGWPTest.HasValue ? (object) IsGWPTest : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToStrip", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToStrip"]).Value = PrintToStrip.HasValue ? (object) PrintToStrip : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToOffice", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToOffice"]).Value = PrintToOffice.HasValue ? (object) PrintToOffice : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToPDF", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToPDF"]).Value = PrintToPDF.HasValue ? (object) PrintToPDF : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Export", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@Export"]).Value = Export.HasValue ? (object) Export : global::System.DBNull.Value;
	            // RepetitionCount stays optional on both sides, because the reader tests it with
	            // IsDBNull.
	            this._commandFactory.AddParameter(command, "@RepetitionCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RepetitionCount"]).Value = RepetitionCount.HasValue ? (object) RepetitionCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Revision", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Revision"]).Value = Revision.HasValue ? (object) Revision : global::System.DBNull.Value;
	            // Guid columns use DbType.Guid, and ExecuteReader unboxes them back to nullable
	            // Guid.
	            this._commandFactory.AddParameter(command, "@ExternalId", global::System.Data.DbType.Guid);
	            ((global::System.Data.IDataParameter)command.Parameters["@ExternalId"]).Value = ExternalId.HasValue ? (object) ExternalId : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ModificationId", global::System.Data.DbType.Guid);
	            ((global::System.Data.IDataParameter)command.Parameters["@ModificationId"]).Value = ModificationId.HasValue ? (object) ModificationId : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Automation", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Automation"]).Value = Automation.HasValue ? (object) Automation : global::System.DBNull.Value;
	            // ProtocolConfiguration has already passed the 256-character check above, so only
	            // null and values within the limit reach this binding.
	            this._commandFactory.AddParameter(command, "@ProtocolConfiguration", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = (object) ProtocolConfiguration ?? global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ProtocolTitle", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = (object) ProtocolTitle ?? global::System.DBNull.Value;
				// ExecuteNonQuery runs the insert. Its row count is ignored, and success is taken
				// from the absence of an exception.
				command.ExecuteNonQuery();
				// The generated key is read from the factory straight after the insert, before
				// this method issues any other command. For example, if the database assigns 15,
				// then 15 is returned and the private Create overload stores it in item.EntityId.
				result = this._commandFactory.LastInsertRowId;
			}
			// The nullable long comes straight from LastInsertRowId, and nothing further is
			// checked.
			return result;
		}
		
		
		
		/// <summary>
		/// Create a new item
		/// </summary>
        /// <param name="EntityId">Parameter reference for EntityId</param>
        /// <param name="SortOrder">Parameter reference for SortOrder</param>
        /// <param name="CreatedAt">Parameter reference for CreatedAt</param>
        /// <param name="TestType">Parameter reference for TestType</param>
        /// <param name="Name">Parameter reference for Name</param>
        /// <param name="IsEnabled">Parameter reference for IsEnabled</param>
        /// <param name="LastExecuted">Parameter reference for LastExecuted</param>
        /// <param name="LastExecutedSuccessfully">Parameter reference for LastExecutedSuccessfully</param>
        /// <param name="LastResult">Parameter reference for LastResult</param>
        /// <param name="UseActualWeight">Parameter reference for UseActualWeight</param>
        /// <param name="ShowInstructionBefore">Parameter reference for ShowInstructionBefore</param>
        /// <param name="ShowInstructionAfterError">Parameter reference for ShowInstructionAfterError</param>
        /// <param name="Frequency">Parameter reference for Frequency</param>
        /// <param name="MinimalFrequency">Parameter reference for MinimalFrequency</param>
        /// <param name="StartTime">Parameter reference for StartTime</param>
        /// <param name="Weekday">Parameter reference for Weekday</param>
        /// <param name="WeekdayOccurrence">Parameter reference for WeekdayOccurrence</param>
        /// <param name="NotificationTime">Parameter reference for NotificationTime</param>
        /// <param name="NotificationInterval">Parameter reference for NotificationInterval</param>
        /// <param name="LockOnError">Parameter reference for LockOnError</param>
        /// <param name="RetryCount">Parameter reference for RetryCount</param>
        /// <param name="RemainingRetryCount">Parameter reference for RemainingRetryCount</param>
        /// <param name="IsGWPTest">Parameter reference for IsGWPTest</param>
        /// <param name="PrintToStrip">Parameter reference for PrintToStrip</param>
        /// <param name="PrintToOffice">Parameter reference for PrintToOffice</param>
        /// <param name="PrintToPDF">Parameter reference for PrintToPDF</param>
        /// <param name="Export">Parameter reference for Export</param>
        /// <param name="RepetitionCount">Parameter reference for RepetitionCount</param>
        /// <param name="Revision">Parameter reference for Revision</param>
        /// <param name="ExternalId">Parameter reference for ExternalId</param>
        /// <param name="ModificationId">Parameter reference for ModificationId</param>
        /// <param name="Automation">Parameter reference for Automation</param>
        /// <param name="ProtocolConfiguration">Parameter reference for ProtocolConfiguration</param>
        /// <param name="ProtocolTitle">Parameter reference for ProtocolTitle</param>
		public void Create(global::System.Nullable<long> EntityId, global::System.Nullable<long> SortOrder, global::System.Nullable<global::System.DateTime> CreatedAt, global::System.Nullable<global::System.Int32> TestType, string Name, global::System.Nullable<global::System.Boolean> IsEnabled, global::System.Nullable<global::System.DateTime> LastExecuted, global::System.Nullable<global::System.DateTime> LastExecutedSuccessfully, global::System.Nullable<global::System.Int32> LastResult, global::System.Nullable<global::System.Boolean> UseActualWeight, global::System.Nullable<global::System.Boolean> ShowInstructionBefore, global::System.Nullable<global::System.Boolean> ShowInstructionAfterError, global::System.Nullable<global::System.Int32> Frequency, global::System.Nullable<global::System.Int32> MinimalFrequency, global::System.Nullable<global::System.DateTime> StartTime, global::System.Nullable<global::System.Int32> Weekday, global::System.Nullable<global::System.Int32> WeekdayOccurrence, global::System.Nullable<global::System.Int32> NotificationTime, global::System.Nullable<global::System.Int32> NotificationInterval, global::System.Nullable<global::System.Boolean> LockOnError, global::System.Nullable<global::System.Int32> RetryCount, global::System.Nullable<global::System.Int32> RemainingRetryCount, global::System.Nullable<global::System.Boolean> IsGWPTest, global::System.Nullable<global::System.Boolean> PrintToStrip, global::System.Nullable<global::System.Boolean> PrintToOffice, global::System.Nullable<global::System.Boolean> PrintToPDF, global::System.Nullable<global::System.Boolean> Export, global::System.Nullable<global::System.Int32> RepetitionCount, global::System.Nullable<global::System.Int32> Revision, global::System.Nullable<global::System.Guid> ExternalId, global::System.Nullable<global::System.Guid> ModificationId, global::System.Nullable<global::System.Int32> Automation, string ProtocolConfiguration, string ProtocolTitle)
		{
			// Check the fields
			if (Name != null)
			    if (Name.Length > 32)
				    throw new ArgumentException("Max length for Name is 32");

			// This overload is for callers that supply the key themselves. It applies the same
			// length checks, in the same order, before any command exists.
			if (ProtocolConfiguration != null)
			    if (ProtocolConfiguration.Length > 256)
				    throw new ArgumentException("Max length for ProtocolConfiguration is 256");

			// A ProtocolTitle longer than 32 characters throws here, and nothing is inserted.
			if (ProtocolTitle != null)
			    if (ProtocolTitle.Length > 32)
				    throw new ArgumentException("Max length for ProtocolTitle is 32");

			// The statement differs from the overload above only by the leading EntityId column
			// and the @EntityId parameter, which is bound first. A null EntityId is sent as
			// DBNull, just like the other optional values.
			using (var command = _commandFactory.CreateCommand())
			{
                // Prepare the SQL statement
                command.CommandText = @"INSERT INTO ""RoutineTestEntity"" (""EntityId"", ""SortOrder"", ""CreatedAt"", ""TestType"", ""Name"", ""IsEnabled"", ""LastExecuted"", ""LastExecutedSuccessfully"", ""LastResult"", ""UseActualWeight"", ""ShowInstructionBefore"", ""ShowInstructionAfterError"", ""Frequency"", ""MinimalFrequency"", ""StartTime"", ""Weekday"", ""WeekdayOccurrence"", ""NotificationTime"", ""NotificationInterval"", ""LockOnError"", ""RetryCount"", ""RemainingRetryCount"", ""IsGWPTest"", ""PrintToStrip"", ""PrintToOffice"", ""PrintToPDF"", ""Export"", ""RepetitionCount"", ""Revision"", ""ExternalId"", ""ModificationId"", ""Automation"", ""ProtocolConfiguration"", ""ProtocolTitle"") " +
" VALUES (@EntityId, @SortOrder, @CreatedAt, @TestType, @Name, @IsEnabled, @LastExecuted, @LastExecutedSuccessfully, @LastResult, @UseActualWeight, @ShowInstructionBefore, @ShowInstructionAfterError, @Frequency, @MinimalFrequency, @StartTime, @Weekday, @WeekdayOccurrence, @NotificationTime, @NotificationInterval, @LockOnError, @RetryCount, @RemainingRetryCount, @IsGWPTest, @PrintToStrip, @PrintToOffice, @PrintToPDF, @Export, @RepetitionCount, @Revision, @ExternalId, @ModificationId, @Automation, @ProtocolConfiguration, @ProtocolTitle)";

	            // Add the parameters
	            this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
	            ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = EntityId.HasValue ? (object) EntityId : global::System.DBNull.Value;
	            // From here on the parameters are bound exactly as in the overload that returns
	            // the generated key.
	            this._commandFactory.AddParameter(command, "@SortOrder", global::System.Data.DbType.Int64);
	            ((global::System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = SortOrder.HasValue ? (object) SortOrder : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@CreatedAt", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = CreatedAt.HasValue ? (object) CreatedAt : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@TestType", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@TestType"]).Value = TestType.HasValue ? (object) TestType : global::System.DBNull.Value;
	            // A null Name becomes DBNull through the ?? operator, as in the other Create.
	            this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = (object) Name ?? global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@IsEnabled", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@IsEnabled"]).Value = IsEnabled.HasValue ? (object) IsEnabled : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LastExecuted", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastExecuted"]).Value = LastExecuted.HasValue ? (object) LastExecuted : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LastExecutedSuccessfully", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastExecutedSuccessfully"]).Value = LastExecutedSuccessfully.HasValue ? (object) LastExecutedSuccessfully : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LastResult", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@LastResult"]).Value = LastResult.HasValue ? (object) LastResult : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@UseActualWeight", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@UseActualWeight"]).Value = UseActualWeight.HasValue ? (object) UseActualWeight : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ShowInstructionBefore", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionBefore"]).Value = ShowInstructionBefore.HasValue ? (object) ShowInstructionBefore : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ShowInstructionAfterError", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionAfterError"]).Value = ShowInstructionAfterError.HasValue ? (object) ShowInstructionAfterError : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Frequency", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Frequency"]).Value = Frequency.HasValue ? (object) Frequency : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@MinimalFrequency", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@MinimalFrequency"]).Value = MinimalFrequency.HasValue ? (object) MinimalFrequency : global::System.DBNull.Value;
	            // StartTime may be sent as NULL here, with the same read-back limitation described
	            // for the other overload.
	            this._commandFactory.AddParameter(command, "@StartTime", global::System.Data.DbType.DateTime);
	            ((global::System.Data.IDataParameter)command.Parameters["@StartTime"]).Value = StartTime.HasValue ? (object) StartTime : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Weekday", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Weekday"]).Value = Weekday.HasValue ? (object) Weekday : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@WeekdayOccurrence", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@WeekdayOccurrence"]).Value = WeekdayOccurrence.HasValue ? (object) WeekdayOccurrence : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@NotificationTime", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@NotificationTime"]).Value = NotificationTime.HasValue ? (object) NotificationTime : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@NotificationInterval", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@NotificationInterval"]).Value = NotificationInterval.HasValue ? (object) NotificationInterval : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@LockOnError", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@LockOnError"]).Value = LockOnError.HasValue ? (object) LockOnError : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@RetryCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RetryCount"]).Value = RetryCount.HasValue ? (object) RetryCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@RemainingRetryCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RemainingRetryCount"]).Value = RemainingRetryCount.HasValue ? (object) RemainingRetryCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@IsGWPTest", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@IsGWPTest"]).Value = IsGWPTest.HasValue ? (object) IsGWPTest : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToStrip", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToStrip"]).Value = PrintToStrip.HasValue ? (object) PrintToStrip : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToOffice", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToOffice"]).Value = PrintToOffice.HasValue ? (object) PrintToOffice : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@PrintToPDF", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@PrintToPDF"]).Value = PrintToPDF.HasValue ? (object) PrintToPDF : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Export", global::System.Data.DbType.Boolean);
	            ((global::System.Data.IDataParameter)command.Parameters["@Export"]).Value = Export.HasValue ? (object) Export : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@RepetitionCount", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@RepetitionCount"]).Value = RepetitionCount.HasValue ? (object) RepetitionCount : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Revision", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Revision"]).Value = Revision.HasValue ? (object) Revision : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ExternalId", global::System.Data.DbType.Guid);
	            ((global::System.Data.IDataParameter)command.Parameters["@ExternalId"]).Value = ExternalId.HasValue ? (object) ExternalId : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ModificationId", global::System.Data.DbType.Guid);
	            ((global::System.Data.IDataParameter)command.Parameters["@ModificationId"]).Value = ModificationId.HasValue ? (object) ModificationId : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@Automation", global::System.Data.DbType.Int32);
	            ((global::System.Data.IDataParameter)command.Parameters["@Automation"]).Value = Automation.HasValue ? (object) Automation : global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ProtocolConfiguration", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = (object) ProtocolConfiguration ?? global::System.DBNull.Value;
	            this._commandFactory.AddParameter(command, "@ProtocolTitle", global::System.Data.DbType.String);
	            ((global::System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = (object) ProtocolTitle ?? global::System.DBNull.Value;
				// Nothing is read back afterwards, because the caller already knows the key it
				// supplied.
				command.ExecuteNonQuery();
			}
		}

		
		/// <summary>
		/// Create new items
		/// </summary>
		/// <param name="items">The items</param>
		private void Create(IEnumerable<RoutineTestEntity> items)
		{
		    // The batch insert that Save uses for new items. An empty sequence returns before any
		    // command is created. The sequence is enumerated by Any, by the check loop and by the
		    // insert loop, so a lazy query such as the Where from Save is evaluated again on each
		    // pass.
		    if (!items.Any())
				return;
            
			// A single command is reused for every insert in the batch. Only the parameter values
			// change between rows.
			using (var command = _commandFactory.CreateCommand())
			{
                // Check
                foreach (var item in items)
                {
			        // All length checks run over the whole sequence before the first insert. A
			        // Name over 32 characters on any item therefore throws before any item of the
			        // batch is written.
			        if (item.Name != null)
			            if (item.Name.Length > 32)
				            throw new ArgumentException("Max length for Name is 32");

			        // The same 256-character limit that the single-item Create applies to
			        // ProtocolConfiguration.
			        if (item.ProtocolConfiguration != null)
			            if (item.ProtocolConfiguration.Length > 256)
				            throw new ArgumentException("Max length for ProtocolConfiguration is 256");

			        // The same 32-character limit for ProtocolTitle.
			        if (item.ProtocolTitle != null)
			            if (item.ProtocolTitle.Length > 32)
				            throw new ArgumentException("Max length for ProtocolTitle is 32");
                }
                
				// Clear the parameters
				command.Parameters.Clear();
		
                // Set the command text
                command.CommandText = @"INSERT INTO ""RoutineTestEntity"" (""SortOrder"", ""CreatedAt"", ""TestType"", ""Name"", ""IsEnabled"", ""LastExecuted"", ""LastExecutedSuccessfully"", ""LastResult"", ""UseActualWeight"", ""ShowInstructionBefore"", ""ShowInstructionAfterError"", ""Frequency"", ""MinimalFrequency"", ""StartTime"", ""Weekday"", ""WeekdayOccurrence"", ""NotificationTime"", ""NotificationInterval"", ""LockOnError"", ""RetryCount"", ""RemainingRetryCount"", ""IsGWPTest"", ""PrintToStrip"", ""PrintToOffice"", ""PrintToPDF"", ""Export"", ""RepetitionCount"", ""Revision"", ""ExternalId"", ""ModificationId"", ""Automation"", ""ProtocolConfiguration"", ""ProtocolTitle"") " +
"VALUES (@SortOrder, @CreatedAt, @TestType, @Name, @IsEnabled, @LastExecuted, @LastExecutedSuccessfully, @LastResult, @UseActualWeight, @ShowInstructionBefore, @ShowInstructionAfterError, @Frequency, @MinimalFrequency, @StartTime, @Weekday, @WeekdayOccurrence, @NotificationTime, @NotificationInterval, @LockOnError, @RetryCount, @RemainingRetryCount, @IsGWPTest, @PrintToStrip, @PrintToOffice, @PrintToPDF, @Export, @RepetitionCount, @Revision, @ExternalId, @ModificationId, @Automation, @ProtocolConfiguration, @ProtocolTitle)";

					// Add the parameters to the SQL statement
					this._commandFactory.AddParameter(command, "@SortOrder", global::System.Data.DbType.Int64);
				    // Parameters are declared once, without values. The loop below only overwrites
				    // their Value properties, so the parameter collection never grows as items are
				    // processed.
				    this._commandFactory.AddParameter(command, "@CreatedAt", global::System.Data.DbType.DateTime);
				    this._commandFactory.AddParameter(command, "@TestType", global::System.Data.DbType.Int32);
				    // The Name parameter is declared here. Its value is set per item in the loop.
				    this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
				    this._commandFactory.AddParameter(command, "@IsEnabled", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@LastExecuted", global::System.Data.DbType.DateTime);
				    this._commandFactory.AddParameter(command, "@LastExecutedSuccessfully", global::System.Data.DbType.DateTime);
				    this._commandFactory.AddParameter(command, "@LastResult", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@UseActualWeight", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@ShowInstructionBefore", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@ShowInstructionAfterError", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@Frequency", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@MinimalFrequency", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@StartTime", global::System.Data.DbType.DateTime);
				    this._commandFactory.AddParameter(command, "@Weekday", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@WeekdayOccurrence", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@NotificationTime", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@NotificationInterval", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@LockOnError", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@RetryCount", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@RemainingRetryCount", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@IsGWPTest", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@PrintToStrip", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@PrintToOffice", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@PrintToPDF", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@Export", global::System.Data.DbType.Boolean);
				    this._commandFactory.AddParameter(command, "@RepetitionCount", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@Revision", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@ExternalId", global::System.Data.DbType.Guid);
				    this._commandFactory.AddParameter(command, "@ModificationId", global::System.Data.DbType.Guid);
				    this._commandFactory.AddParameter(command, "@Automation", global::System.Data.DbType.Int32);
				    this._commandFactory.AddParameter(command, "@ProtocolConfiguration", global::System.Data.DbType.String);
				    // The last declaration. The names declared must match the @ placeholders in
				    // the INSERT text one for one, or the statement will not bind.
				    this._commandFactory.AddParameter(command, "@ProtocolTitle", global::System.Data.DbType.String);

                    // Execute a command for each entry
                    foreach (var item in items)
                    {
				        // Set the parameter values
				        ((global::System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
				        ((global::System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
				        ((global::System.Data.IDataParameter)command.Parameters["@TestType"]).Value = item.TestType;
				        ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = item.Name;
				        ((global::System.Data.IDataParameter)command.Parameters["@IsEnabled"]).Value = item.IsEnabled;
				        ((global::System.Data.IDataParameter)command.Parameters["@LastExecuted"]).Value = item.LastExecuted.HasValue ? (object) item.LastExecuted : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@LastExecutedSuccessfully"]).Value = item.LastExecutedSuccessfully.HasValue ? (object) item.LastExecutedSuccessfully : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@LastResult"]).Value = item.LastResult.HasValue ? (object) item.LastResult : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@UseActualWeight"]).Value = item.UseActualWeight;
				        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionBefore"]).Value = item.ShowInstructionBefore;
				        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionAfterError"]).Value = item.ShowInstructionAfterError;
				        ((global::System.Data.IDataParameter)command.Parameters["@Frequency"]).Value = item.Frequency;
				        ((global::System.Data.IDataParameter)command.Parameters["@MinimalFrequency"]).Value = item.MinimalFrequency;
				        ((global::System.Data.IDataParameter)command.Parameters["@StartTime"]).Value = item.StartTime;
				        ((global::System.Data.IDataParameter)command.Parameters["@Weekday"]).Value = item.Weekday;
				        ((global::System.Data.IDataParameter)command.Parameters["@WeekdayOccurrence"]).Value = item.WeekdayOccurrence;
				        ((global::System.Data.IDataParameter)command.Parameters["@NotificationTime"]).Value = item.NotificationTime;
				        ((global::System.Data.IDataParameter)command.Parameters["@NotificationInterval"]).Value = item.NotificationInterval;
				        ((global::System.Data.IDataParameter)command.Parameters["@LockOnError"]).Value = item.LockOnError;
				        ((global::System.Data.IDataParameter)command.Parameters["@RetryCount"]).Value = item.RetryCount;
				        ((global::System.Data.IDataParameter)command.Parameters["@RemainingRetryCount"]).Value = item.RemainingRetryCount;
				        ((global::System.Data.IDataParameter)command.Parameters["@IsGWPTest"]).Value = item.IsGWPTest;
				        ((global::System.Data.IDataParameter)command.Parameters["@PrintToStrip"]).Value = item.PrintToStrip;
				        ((global::System.Data.IDataParameter)command.Parameters["@PrintToOffice"]).Value = item.PrintToOffice;
				        ((global::System.Data.IDataParameter)command.Parameters["@PrintToPDF"]).Value = item.PrintToPDF;
				        ((global::System.Data.IDataParameter)command.Parameters["@Export"]).Value = item.Export;
				        ((global::System.Data.IDataParameter)command.Parameters["@RepetitionCount"]).Value = item.RepetitionCount.HasValue ? (object) item.RepetitionCount : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
				        ((global::System.Data.IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId.HasValue ? (object) item.ExternalId : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId.HasValue ? (object) item.ModificationId : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@Automation"]).Value = item.Automation.HasValue ? (object) item.Automation : global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = (object) item.ProtocolConfiguration ?? global::System.DBNull.Value;
				        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = (object) item.ProtocolTitle ?? global::System.DBNull.Value;
						// Runs the insert with the values just bound for this item before moving
						// on to the next.
						command.ExecuteNonQuery();
						// The generated key is copied onto the item right after its own insert and
						// before the next one overwrites the factory's value. For example, three
						// items given keys 10, 11 and 12 each receive their own key.
						item.EntityId = this._commandFactory.LastInsertRowId;
					}
			}
		}


		/// <summary>
		/// Deletes an item
		/// </summary>
		/// <param name="item">The item to delete.</param>
		public void Delete(RoutineTestEntity item)
		{
			// Ensure that the item is not new
			if (item.IsNew)
				throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
			
			// Deleting needs a stored row, so an item with IsNew set throws
			// ArgumentOutOfRangeException before any command exists. A row that is already gone
			// simply deletes nothing, and no error is raised.
			using (var command = _commandFactory.CreateCommand())
			{
		        // Set the command text
		        command.CommandText = @"DELETE FROM ""RoutineTestEntity"" WHERE ""EntityId"" = @EntityId";
		
		        // Add the parameters to the SQL statement
				this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
				((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : global::System.DBNull.Value;
	
		        // Execute the sql command
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes the specified items 
		/// </summary>
		/// <param name="items">The items to delete</param>
		public void Delete(IEnumerable<RoutineTestEntity> items)
		{
            // No elements to delete
			if (!items.Any())
				return;
			
			// Ensure that the items are not new
            if (items.Any(i => i.IsNew))
				throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
			
			// Every item is checked for IsNew before this command is built, so one new item in the
			// sequence stops the whole batch before any row is deleted.
			using (var command = this._commandFactory.CreateCommand())
			{
				// Setup the SQL command and add the parameters
		        command.CommandText = @"DELETE FROM ""RoutineTestEntity"" WHERE ""EntityId"" = @EntityId";
				// One @EntityId parameter is declared once and rebound per item.
				this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
		
				// Delete each entry in turn
				command.Prepare();
				// Prepare has already run once for the whole loop. Each item then changes only the
				// key value before the delete runs again.
				foreach (var item in items)
				{
			        ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : global::System.DBNull.Value;
					// The number of rows each delete affects is ignored, so a missing row is
					// skipped without any error.
					command.ExecuteNonQuery();
				}
			}
		}
	
        
        
        /// <summary>
        /// Deletes the by primary key values.
        /// </summary>
        /// <remarks>This methos is Auto Generated</remarks>
        /// <returns>The number of records deleted</returns>
		public int DeleteByEntityId(long EntityId)
		{
			// Unlike Delete(item), this takes a plain key and needs no entity or IsNew check.
			using (var command = this._commandFactory.CreateCommand())
			{
			    // Prepare the SQL statement
				command.CommandText = @"DELETE FROM ""RoutineTestEntity"" WHERE ""EntityId""=@EntityId";
				// The key is bound as Int64. It cannot be null, so the IS NULL form is never
				// needed here.
				this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
				((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = EntityId;
				
                // Execute the sql command
                return command.ExecuteNonQuery();
			}
		}
		
        
        
        /// <summary>
        /// Deletes the by primary key values.
        /// </summary>
        /// <remarks>This methos is Auto Generated</remarks>
        /// <returns>The number of records deleted</returns>
		public int DeleteByName(string Name)
		{
			// Deletes every row whose Name equals the argument and reports how many there were,
			// which can be more than one.
			using (var command = this._commandFactory.CreateCommand())
			{
			    // Prepare the SQL statement
				command.CommandText = @"DELETE FROM ""RoutineTestEntity"" WHERE ""Name""=@Name";
				// The name is bound as DbType.String with the argument as its value.
				this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
				((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = Name;
				
                // Execute the sql command
                return command.ExecuteNonQuery();
			}
		}
		
        /// <summary>
        /// Purges the instances from the data source.
        /// </summary>
        /// <returns>The number of instances deleted</returns>
        public int Purge()
        {
            // Removes every row of the table in one statement and returns the affected count
            // reported by ExecuteNonQuery. For example, an empty table gives 0.
            using (var command = this._commandFactory.CreateCommand())
            {
                // Prepare the SQL statement
                command.CommandText = @"DELETE FROM ""RoutineTestEntity""";
                
                // Execute the SQL command
                return command.ExecuteNonQuery();
            }
        }
        

		/// <summary>
		/// Updates an exsisting entry
		/// </summary>
		private void Update(RoutineTestEntity item)
		{
		    // Overwrites every column of the row whose EntityId matches the item. No length checks
		    // run on this path, and only the create fallback below applies them.
		    using (var command = this._commandFactory.CreateCommand())
		    {
		        // Setup the SQL command text
		        command.CommandText = @"UPDATE ""RoutineTestEntity"" SET ""SortOrder"" = @SortOrder, ""CreatedAt"" = @CreatedAt, ""TestType"" = @TestType, ""Name"" = @Name, ""IsEnabled"" = @IsEnabled, ""LastExecuted"" = @LastExecuted, ""LastExecutedSuccessfully"" = @LastExecutedSuccessfully, ""LastResult"" = @LastResult, ""UseActualWeight"" = @UseActualWeight, ""ShowInstructionBefore"" = @ShowInstructionBefore, ""ShowInstructionAfterError"" = @ShowInstructionAfterError, ""Frequency"" = @Frequency, ""MinimalFrequency"" = @MinimalFrequency, ""StartTime"" = @StartTime, ""Weekday"" = @Weekday, ""WeekdayOccurrence"" = @WeekdayOccurrence, ""NotificationTime"" = @NotificationTime, ""NotificationInterval"" = @NotificationInterval, ""LockOnError"" = @LockOnError, ""RetryCount"" = @RetryCount, ""RemainingRetryCount"" = @RemainingRetryCount, ""IsGWPTest"" = @IsGWPTest, ""PrintToStrip"" = @PrintToStrip, ""PrintToOffice"" = @PrintToOffice, ""PrintToPDF"" = @PrintToPDF, ""Export"" = @Export, ""RepetitionCount"" = @RepetitionCount, ""Revision"" = @Revision, ""ExternalId"" = @ExternalId, ""ModificationId"" = @ModificationId, ""Automation"" = @Automation, ""ProtocolConfiguration"" = @ProtocolConfiguration, ""ProtocolTitle"" = @ProtocolTitle WHERE ""EntityId"" = @EntityId";
            
                // Setup the sql command with parameters and values
			    this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
		        ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : global::System.DBNull.Value;
			    // Unlike the nullable columns, non-nullable properties are bound directly as they
			    // stand, with no DBNull mapping.
			    this._commandFactory.AddParameter(command, "@SortOrder", global::System.Data.DbType.Int64);
		        ((global::System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
			    this._commandFactory.AddParameter(command, "@CreatedAt", global::System.Data.DbType.DateTime);
		        ((global::System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
			    this._commandFactory.AddParameter(command, "@TestType", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@TestType"]).Value = item.TestType;
			    this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
		        ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = item.Name;
			    this._commandFactory.AddParameter(command, "@IsEnabled", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@IsEnabled"]).Value = item.IsEnabled;
			    this._commandFactory.AddParameter(command, "@LastExecuted", global::System.Data.DbType.DateTime);
		        ((global::System.Data.IDataParameter)command.Parameters["@LastExecuted"]).Value = item.LastExecuted.HasValue ? (object) item.LastExecuted : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@LastExecutedSuccessfully", global::System.Data.DbType.DateTime);
		        ((global::System.Data.IDataParameter)command.Parameters["@LastExecutedSuccessfully"]).Value = item.LastExecutedSuccessfully.HasValue ? (object) item.LastExecutedSuccessfully : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@LastResult", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@LastResult"]).Value = item.LastResult.HasValue ? (object) item.LastResult : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@UseActualWeight", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@UseActualWeight"]).Value = item.UseActualWeight;
			    this._commandFactory.AddParameter(command, "@ShowInstructionBefore", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionBefore"]).Value = item.ShowInstructionBefore;
			    this._commandFactory.AddParameter(command, "@ShowInstructionAfterError", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionAfterError"]).Value = item.ShowInstructionAfterError;
			    this._commandFactory.AddParameter(command, "@Frequency", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@Frequency"]).Value = item.Frequency;
			    this._commandFactory.AddParameter(command, "@MinimalFrequency", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@MinimalFrequency"]).Value = item.MinimalFrequency;
			    this._commandFactory.AddParameter(command, "@StartTime", global::System.Data.DbType.DateTime);
		        ((global::System.Data.IDataParameter)command.Parameters["@StartTime"]).Value = item.StartTime;
			    this._commandFactory.AddParameter(command, "@Weekday", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@Weekday"]).Value = item.Weekday;
			    this._commandFactory.AddParameter(command, "@WeekdayOccurrence", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@WeekdayOccurrence"]).Value = item.WeekdayOccurrence;
			    this._commandFactory.AddParameter(command, "@NotificationTime", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@NotificationTime"]).Value = item.NotificationTime;
			    this._commandFactory.AddParameter(command, "@NotificationInterval", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@NotificationInterval"]).Value = item.NotificationInterval;
			    this._commandFactory.AddParameter(command, "@LockOnError", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@LockOnError"]).Value = item.LockOnError;
			    this._commandFactory.AddParameter(command, "@RetryCount", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@RetryCount"]).Value = item.RetryCount;
			    this._commandFactory.AddParameter(command, "@RemainingRetryCount", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@RemainingRetryCount"]).Value = item.RemainingRetryCount;
			    this._commandFactory.AddParameter(command, "@IsGWPTest", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@IsGWPTest"]).Value = item.IsGWPTest;
			    this._commandFactory.AddParameter(command, "@PrintToStrip", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@PrintToStrip"]).Value = item.PrintToStrip;
			    this._commandFactory.AddParameter(command, "@PrintToOffice", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@PrintToOffice"]).Value = item.PrintToOffice;
			    this._commandFactory.AddParameter(command, "@PrintToPDF", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@PrintToPDF"]).Value = item.PrintToPDF;
			    this._commandFactory.AddParameter(command, "@Export", global::System.Data.DbType.Boolean);
		        ((global::System.Data.IDataParameter)command.Parameters["@Export"]).Value = item.Export;
			    this._commandFactory.AddParameter(command, "@RepetitionCount", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@RepetitionCount"]).Value = item.RepetitionCount.HasValue ? (object) item.RepetitionCount : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@Revision", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
			    this._commandFactory.AddParameter(command, "@ExternalId", global::System.Data.DbType.Guid);
		        ((global::System.Data.IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId.HasValue ? (object) item.ExternalId : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@ModificationId", global::System.Data.DbType.Guid);
		        ((global::System.Data.IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId.HasValue ? (object) item.ModificationId : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@Automation", global::System.Data.DbType.Int32);
		        ((global::System.Data.IDataParameter)command.Parameters["@Automation"]).Value = item.Automation.HasValue ? (object) item.Automation : global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@ProtocolConfiguration", global::System.Data.DbType.String);
		        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = (object) item.ProtocolConfiguration ?? global::System.DBNull.Value;
			    this._commandFactory.AddParameter(command, "@ProtocolTitle", global::System.Data.DbType.String);
		        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = (object) item.ProtocolTitle ?? global::System.DBNull.Value;
		
		        // Execute the command
		        var count = command.ExecuteNonQuery();
		        // The affected row count decides what happens next. Exactly one row means the
		        // update succeeded, zero means no row has this key, and any other number throws.
		        if (count == 0)
		        {
					// When no row has this key, the private Create(item) runs instead. It inserts
					// every column except EntityId, so the database assigns a new key and that key
					// is written back onto the item, replacing the one it had.
					this.Create(item);
		        }
		        else if (count != 1)
		        {
		            // A count above one means the key matched several rows. The message carries
		            // the count, formatted with the invariant culture, for example Updated 2
		            // item(s) in the database!
		            throw new ArgumentOutOfRangeException("item",
		                                                  string.Format(
		                                                      global::System.Globalization.CultureInfo.InvariantCulture,
		                                                      "Updated {0} item(s) in the database!", count));
		        }
            }
		}

		
		/// <summary>
        /// Updates an exsisting entries
        /// </summary>
        /// <param name="items">The items.</param>
        private void Update(IEnumerable<RoutineTestEntity> items)
		{
		    // No entries to save
		    if (!items.Any())
		        return;

		    // The batch update that Save runs for items that are not new. An empty sequence has
		    // already returned above, before this command is created.
		    using (var command = this._commandFactory.CreateCommand())
		    {
		        // Set the command text
		        command.CommandText = @"UPDATE ""RoutineTestEntity"" SET ""SortOrder"" = @SortOrder, ""CreatedAt"" = @CreatedAt, ""TestType"" = @TestType, ""Name"" = @Name, ""IsEnabled"" = @IsEnabled, ""LastExecuted"" = @LastExecuted, ""LastExecutedSuccessfully"" = @LastExecutedSuccessfully, ""LastResult"" = @LastResult, ""UseActualWeight"" = @UseActualWeight, ""ShowInstructionBefore"" = @ShowInstructionBefore, ""ShowInstructionAfterError"" = @ShowInstructionAfterError, ""Frequency"" = @Frequency, ""MinimalFrequency"" = @MinimalFrequency, ""StartTime"" = @StartTime, ""Weekday"" = @Weekday, ""WeekdayOccurrence"" = @WeekdayOccurrence, ""NotificationTime"" = @NotificationTime, ""NotificationInterval"" = @NotificationInterval, ""LockOnError"" = @LockOnError, ""RetryCount"" = @RetryCount, ""RemainingRetryCount"" = @RemainingRetryCount, ""IsGWPTest"" = @IsGWPTest, ""PrintToStrip"" = @PrintToStrip, ""PrintToOffice"" = @PrintToOffice, ""PrintToPDF"" = @PrintToPDF, ""Export"" = @Export, ""RepetitionCount"" = @RepetitionCount, ""Revision"" = @Revision, ""ExternalId"" = @ExternalId, ""ModificationId"" = @ModificationId, ""Automation"" = @Automation, ""ProtocolConfiguration"" = @ProtocolConfiguration, ""ProtocolTitle"" = @ProtocolTitle WHERE ""EntityId"" = @EntityId";
                
                // Declare the parameters
                this._commandFactory.AddParameter(command, "@EntityId", global::System.Data.DbType.Int64);
			    // As in the batch insert, the parameters are declared once here, with no values,
			    // and the loop only sets their values.
			    this._commandFactory.AddParameter(command, "@SortOrder", global::System.Data.DbType.Int64);
			    this._commandFactory.AddParameter(command, "@CreatedAt", global::System.Data.DbType.DateTime);
			    this._commandFactory.AddParameter(command, "@TestType", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@Name", global::System.Data.DbType.String);
			    this._commandFactory.AddParameter(command, "@IsEnabled", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@LastExecuted", global::System.Data.DbType.DateTime);
			    this._commandFactory.AddParameter(command, "@LastExecutedSuccessfully", global::System.Data.DbType.DateTime);
			    this._commandFactory.AddParameter(command, "@LastResult", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@UseActualWeight", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@ShowInstructionBefore", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@ShowInstructionAfterError", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@Frequency", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@MinimalFrequency", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@StartTime", global::System.Data.DbType.DateTime);
			    this._commandFactory.AddParameter(command, "@Weekday", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@WeekdayOccurrence", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@NotificationTime", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@NotificationInterval", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@LockOnError", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@RetryCount", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@RemainingRetryCount", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@IsGWPTest", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@PrintToStrip", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@PrintToOffice", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@PrintToPDF", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@Export", global::System.Data.DbType.Boolean);
			    this._commandFactory.AddParameter(command, "@RepetitionCount", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@Revision", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@ExternalId", global::System.Data.DbType.Guid);
			    this._commandFactory.AddParameter(command, "@ModificationId", global::System.Data.DbType.Guid);
			    this._commandFactory.AddParameter(command, "@Automation", global::System.Data.DbType.Int32);
			    this._commandFactory.AddParameter(command, "@ProtocolConfiguration", global::System.Data.DbType.String);
			    // The last declaration. Prepare below runs once the full set of parameters is in
			    // place.
			    this._commandFactory.AddParameter(command, "@ProtocolTitle", global::System.Data.DbType.String);

                // Prepare the command for speed
                command.Prepare();
                
                // Execute each item
                foreach (var item in items)
                {
                    // Set parameter values
			        ((global::System.Data.IDataParameter)command.Parameters["@EntityId"]).Value = item.EntityId.HasValue ? (object) item.EntityId : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@SortOrder"]).Value = item.SortOrder;
			        ((global::System.Data.IDataParameter)command.Parameters["@CreatedAt"]).Value = item.CreatedAt;
			        ((global::System.Data.IDataParameter)command.Parameters["@TestType"]).Value = item.TestType;
			        ((global::System.Data.IDataParameter)command.Parameters["@Name"]).Value = item.Name;
			        ((global::System.Data.IDataParameter)command.Parameters["@IsEnabled"]).Value = item.IsEnabled;
			        ((global::System.Data.IDataParameter)command.Parameters["@LastExecuted"]).Value = item.LastExecuted.HasValue ? (object) item.LastExecuted : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@LastExecutedSuccessfully"]).Value = item.LastExecutedSuccessfully.HasValue ? (object) item.LastExecutedSuccessfully : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@LastResult"]).Value = item.LastResult.HasValue ? (object) item.LastResult : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@UseActualWeight"]).Value = item.UseActualWeight;
			        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionBefore"]).Value = item.ShowInstructionBefore;
			        ((global::System.Data.IDataParameter)command.Parameters["@ShowInstructionAfterError"]).Value = item.ShowInstructionAfterError;
			        ((global::System.Data.IDataParameter)command.Parameters["@Frequency"]).Value = item.Frequency;
			        ((global::System.Data.IDataParameter)command.Parameters["@MinimalFrequency"]).Value = item.MinimalFrequency;
			        ((global::System.Data.IDataParameter)command.Parameters["@StartTime"]).Value = item.StartTime;
			        ((global::System.Data.IDataParameter)command.Parameters["@Weekday"]).Value = item.Weekday;
			        ((global::System.Data.IDataParameter)command.Parameters["@WeekdayOccurrence"]).Value = item.WeekdayOccurrence;
			        ((global::System.Data.IDataParameter)command.Parameters["@NotificationTime"]).Value = item.NotificationTime;
			        ((global::System.Data.IDataParameter)command.Parameters["@NotificationInterval"]).Value = item.NotificationInterval;
			        ((global::System.Data.IDataParameter)command.Parameters["@LockOnError"]).Value = item.LockOnError;
			        ((global::System.Data.IDataParameter)command.Parameters["@RetryCount"]).Value = item.RetryCount;
			        ((global::System.Data.IDataParameter)command.Parameters["@RemainingRetryCount"]).Value = item.RemainingRetryCount;
			        ((global::System.Data.IDataParameter)command.Parameters["@IsGWPTest"]).Value = item.IsGWPTest;
			        ((global::System.Data.IDataParameter)command.Parameters["@PrintToStrip"]).Value = item.PrintToStrip;
			        ((global::System.Data.IDataParameter)command.Parameters["@PrintToOffice"]).Value = item.PrintToOffice;
			        ((global::System.Data.IDataParameter)command.Parameters["@PrintToPDF"]).Value = item.PrintToPDF;
			        ((global::System.Data.IDataParameter)command.Parameters["@Export"]).Value = item.Export;
			        ((global::System.Data.IDataParameter)command.Parameters["@RepetitionCount"]).Value = item.RepetitionCount.HasValue ? (object) item.RepetitionCount : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@Revision"]).Value = item.Revision;
			        ((global::System.Data.IDataParameter)command.Parameters["@ExternalId"]).Value = item.ExternalId.HasValue ? (object) item.ExternalId : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@ModificationId"]).Value = item.ModificationId.HasValue ? (object) item.ModificationId : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@Automation"]).Value = item.Automation.HasValue ? (object) item.Automation : global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolConfiguration"]).Value = (object) item.ProtocolConfiguration ?? global::System.DBNull.Value;
			        ((global::System.Data.IDataParameter)command.Parameters["@ProtocolTitle"]).Value = (object) item.ProtocolTitle ?? global::System.DBNull.Value;
		
		            // Execute the command
		            var count = command.ExecuteNonQuery();
		            // The same rule on the row count applies to each item in the batch. A zero
		            // count falls back to an insert for that single item.
		            if (count == 0)
		            {
		                // This Create call uses its own command, so the prepared update command
		                // keeps its parameters for the remaining items.
		                Create(item);
		            }
		            else if (count != 1)
		            {
		                // Throws on the first item whose key matches more than one row. The items
		                // before it have already been sent to the database, and the items after it
		                // are never processed.
		                throw new ArgumentOutOfRangeException("item",
		                                                      string.Format(
		                                                          global::System.Globalization.CultureInfo.
		                                                              InvariantCulture,
		                                                          "Updated {0} item(s) in the database!", count));
		            }
                }
		    }
		}


		/// <summary>
		/// Saves an item
		/// </summary>
		/// <param name="item">The item to save.</param>
		public void Save(RoutineTestEntity item)
		{
			// Check
			if (item.IsNew)
				this.Create(item);
			else
				this.Update(item);
		}
		
		/// <summary>
		/// Saves the specified items
		/// </summary>
		/// <param name="items">The instances to save.</param>
		public void Save(IEnumerable<RoutineTestEntity> items)
		{
		    // Save the existing items
			this.Update(items.Where(i => !i.IsNew));
            
            // Create the new items
            this.Create(items.Where(i => i.IsNew));
        }
		
		/// <summary>
		/// Counts the amount of RoutineTestEntity rows in the database.
		/// </summary>
		/// <returns>Number of RoutineTestEntity rows in the database.</returns> 
		public int Count()
		{
			// Converts the scalar with Convert.ToInt32, so the count works whether the provider
			// returns it as an Int32 or an Int64. For example, 12 rows give 12.
			using (var command = this._commandFactory.CreateCommand())
			{
                // Prepare the SQL statement
                command.CommandText = @"SELECT COUNT(*) FROM ""RoutineTestEntity""";
                
                // Execute the SQL command
                return Convert.ToInt32(command.ExecuteScalar());
            }
		}
	}
}

#pragma warning restore 1591
