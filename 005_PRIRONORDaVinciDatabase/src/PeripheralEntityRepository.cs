using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.Database
{
    public class PeripheralEntityRepository : IPeripheralEntityRepository, IRepository<PeripheralEntity>
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private readonly ICommandFactory _commandFactory;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private PeripheralEntityRepository()
        {
        }

        /// <summary>
        /// Creates a new repository using the given command factory
        /// </summary>
        /// <param name="commandFactory">the factory that creates the database commands</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public PeripheralEntityRepository(ICommandFactory commandFactory)
        {
            _commandFactory = ParameterHelper.ThrowIfNull<ICommandFactory>(commandFactory, "commandFactory");
        }

        #region Read Methods
        /// <summary>
        /// Executes the reader commant and add the results to the list
        /// </summary>
        /// <param name="command">an idbCommand</param>
        /// <param name="list">a list of result object</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void ExecuteReader(System.Data.IDbCommand command, List<PeripheralEntity> list)
        {
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new PeripheralEntity 
                    {
                        EntityId = Convert.ToInt64(reader["EntityId"]),
                        SortOrder = Convert.ToInt64(reader["SortOrder"]),
                        CreatedAt = (DateTime)reader["CreatedAt"],
                        Name = reader["Name"] as string,
                        PeripheralType = Convert.ToInt32(reader["PeripheralType"]),
                        Model = Convert.ToInt32(reader["Model"]),
                        ConnectionType = Convert.ToInt32(reader["ConnectionType"]),
                        UsbVendorId = (!reader.IsDBNull(reader.GetOrdinal("UsbVendorId")))? (int?)Convert.ToInt32(reader["UsbVendorId"]): null,
                        UsbProductId = (!reader.IsDBNull(reader.GetOrdinal("UsbProductId")))? (int?)Convert.ToInt32(reader["UsbProductId"]): null,
                        UsbSerialNumber = reader.IsDBNull(reader.GetOrdinal("UsbSerialNumber")) ? null : reader["UsbSerialNumber"] as string,
                        Rs232BaudRate = (!reader.IsDBNull(reader.GetOrdinal("Rs232BaudRate")))? (int?)Convert.ToInt32(reader["Rs232BaudRate"]): null,
                        Rs232Bits = (!reader.IsDBNull(reader.GetOrdinal("Rs232Bits")))? (int?)Convert.ToInt32(reader["Rs232Bits"]): null,
                        Rs232Parity = (!reader.IsDBNull(reader.GetOrdinal("Rs232Parity")))? (int?)Convert.ToInt32(reader["Rs232Parity"]): null,
                        Rs232StopBits = (!reader.IsDBNull(reader.GetOrdinal("Rs232StopBits")))? (int?)Convert.ToInt32(reader["Rs232StopBits"]): null,
                        Rs232Handshake = (!reader.IsDBNull(reader.GetOrdinal("Rs232Handshake")))? (int?)Convert.ToInt32(reader["Rs232Handshake"]): null,
                        NetName = reader.IsDBNull(reader.GetOrdinal("NetName")) ? null : reader["NetName"] as string,
                        NetPort = (!reader.IsDBNull(reader.GetOrdinal("NetPort")))? (int?)Convert.ToInt32(reader["NetPort"]): null,
                        IsEnabled = reader.IsDBNull(reader.GetOrdinal("IsEnabled")) ? null : (bool?)reader["IsEnabled"],
                        EndOfLine = (!reader.IsDBNull(reader.GetOrdinal("EndOfLine")))? (int?)Convert.ToInt32(reader["EndOfLine"]): null,
                        CharacterSet = (!reader.IsDBNull(reader.GetOrdinal("CharacterSet")))? (int?)Convert.ToInt32(reader["CharacterSet"]): null,
                        PrintCategory = (!reader.IsDBNull(reader.GetOrdinal("PrintCategory")))? (int?)Convert.ToInt32(reader["PrintCategory"]): null,
                        PrintPaperSize = (!reader.IsDBNull(reader.GetOrdinal("PrintPaperSize")))? (int?)Convert.ToInt32(reader["PrintPaperSize"]): null,
                        PrintPaperMargin = (!reader.IsDBNull(reader.GetOrdinal("PrintPaperMargin")))? (int?)Convert.ToInt32(reader["PrintPaperMargin"]): null,
                        PrintLandscape = reader.IsDBNull(reader.GetOrdinal("PrintLandscape")) ? null : (bool?)reader["PrintLandscape"],
                        PrintColor = reader.IsDBNull(reader.GetOrdinal("PrintColor")) ? null : (bool?)reader["PrintColor"],
                        PrintLanguage = (!reader.IsDBNull(reader.GetOrdinal("PrintLanguage")))? (int?)Convert.ToInt32(reader["PrintLanguage"]): null,
                        SwitchAction = (!reader.IsDBNull(reader.GetOrdinal("SwitchAction")))? (int?)Convert.ToInt32(reader["SwitchAction"]): null,
                        AntiStaticActivation = (!reader.IsDBNull(reader.GetOrdinal("AntiStaticActivation")))? (int?)Convert.ToInt32(reader["AntiStaticActivation"]): null,
                        AntiStaticMaxDuration = (!reader.IsDBNull(reader.GetOrdinal("AntiStaticMaxDuration")))? (int?)Convert.ToInt32(reader["AntiStaticMaxDuration"]): null,
                        AntiStaticAfterDoorClosedDuration = (!reader.IsDBNull(reader.GetOrdinal("AntiStaticAfterDoorClosedDuration")))? (int?)Convert.ToInt32(reader["AntiStaticAfterDoorClosedDuration"]): null,
                    };
                    list.Add(item);
                }
            }
        }
        #endregion Read Methods

        #region Create Methods
        /// <summary>
        /// Creates a new Item in the database
        /// </summary>
        /// <param name="item">the new item instance</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create( PeripheralEntity item)
        {
            
            item.EntityId = this.Create(item.SortOrder, item.CreatedAt, item.Name, item.PeripheralType, item.Model, item.ConnectionType, item.UsbVendorId, item.UsbProductId, item.UsbSerialNumber, item.Rs232BaudRate, item.Rs232Bits, item.Rs232Parity, item.Rs232StopBits, item.Rs232Handshake, item.NetName, item.NetPort, item.IsEnabled, item.EndOfLine, item.CharacterSet, item.PrintCategory, item.PrintPaperSize, item.PrintPaperMargin, item.PrintLandscape, item.PrintColor, item.PrintLanguage, item.SwitchAction, item.AntiStaticActivation, item.AntiStaticMaxDuration, item.AntiStaticAfterDoorClosedDuration);
                           
        }

        /// <summary>
        /// Creates a new Item in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? Create( long? SortOrder, DateTime? CreatedAt, string Name, int? PeripheralType, int? Model, int? ConnectionType, int? UsbVendorId, int? UsbProductId, string UsbSerialNumber, int? Rs232BaudRate, int? Rs232Bits, int? Rs232Parity, int? Rs232StopBits, int? Rs232Handshake, string NetName, int? NetPort, bool? IsEnabled, int? EndOfLine, int? CharacterSet, int? PrintCategory, int? PrintPaperSize, int? PrintPaperMargin, bool? PrintLandscape, bool? PrintColor, int? PrintLanguage, int? SwitchAction, int? AntiStaticActivation, int? AntiStaticMaxDuration, int? AntiStaticAfterDoorClosedDuration )
        {
            if(Name != null && Name.Length > 32) { throw new System.ArgumentException("Max length for Name is 32"); }
            if(UsbSerialNumber != null && UsbSerialNumber.Length > 256) { throw new System.ArgumentException("Max length for UsbSerialNumber is 256"); }
            if(NetName != null && NetName.Length > 256) { throw new System.ArgumentException("Max length for NetName is 256"); }
            long? newID;
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"PeripheralEntity\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"PeripheralType\", \"Model\", \"ConnectionType\", \"UsbVendorId\", \"UsbProductId\", \"UsbSerialNumber\", \"Rs232BaudRate\", \"Rs232Bits\", \"Rs232Parity\", \"Rs232StopBits\", \"Rs232Handshake\", \"NetName\", \"NetPort\", \"IsEnabled\", \"EndOfLine\", \"CharacterSet\", \"PrintCategory\", \"PrintPaperSize\", \"PrintPaperMargin\", \"PrintLandscape\", \"PrintColor\", \"PrintLanguage\", \"SwitchAction\", \"AntiStaticActivation\", \"AntiStaticMaxDuration\", \"AntiStaticAfterDoorClosedDuration\")  VALUES (@SortOrder, @CreatedAt, @Name, @PeripheralType, @Model, @ConnectionType, @UsbVendorId, @UsbProductId, @UsbSerialNumber, @Rs232BaudRate, @Rs232Bits, @Rs232Parity, @Rs232StopBits, @Rs232Handshake, @NetName, @NetPort, @IsEnabled, @EndOfLine, @CharacterSet, @PrintCategory, @PrintPaperSize, @PrintPaperMargin, @PrintLandscape, @PrintColor, @PrintLanguage, @SwitchAction, @AntiStaticActivation, @AntiStaticMaxDuration, @AntiStaticAfterDoorClosedDuration)";
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                command.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? (object)SortOrder: DBNull.Value); 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? (object)CreatedAt: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = (Name == null) ? (object)DBNull.Value : Name;
                _commandFactory.AddParameter(command, "@PeripheralType", DbType.Int32);
                command.Parameters["@PeripheralType"].Value = (PeripheralType.HasValue ? (object)PeripheralType: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Model", DbType.Int32);
                command.Parameters["@Model"].Value = (Model.HasValue ? (object)Model: DBNull.Value); 
                _commandFactory.AddParameter(command, "@ConnectionType", DbType.Int32);
                command.Parameters["@ConnectionType"].Value = (ConnectionType.HasValue ? (object)ConnectionType: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbVendorId", DbType.Int32);
                command.Parameters["@UsbVendorId"].Value = (UsbVendorId.HasValue ? (object)UsbVendorId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbProductId", DbType.Int32);
                command.Parameters["@UsbProductId"].Value = (UsbProductId.HasValue ? (object)UsbProductId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbSerialNumber", DbType.String);
                command.Parameters["@UsbSerialNumber"].Value = (UsbSerialNumber == null) ? (object)DBNull.Value : UsbSerialNumber;
                _commandFactory.AddParameter(command, "@Rs232BaudRate", DbType.Int32);
                command.Parameters["@Rs232BaudRate"].Value = (Rs232BaudRate.HasValue ? (object)Rs232BaudRate: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Bits", DbType.Int32);
                command.Parameters["@Rs232Bits"].Value = (Rs232Bits.HasValue ? (object)Rs232Bits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Parity", DbType.Int32);
                command.Parameters["@Rs232Parity"].Value = (Rs232Parity.HasValue ? (object)Rs232Parity: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232StopBits", DbType.Int32);
                command.Parameters["@Rs232StopBits"].Value = (Rs232StopBits.HasValue ? (object)Rs232StopBits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Handshake", DbType.Int32);
                command.Parameters["@Rs232Handshake"].Value = (Rs232Handshake.HasValue ? (object)Rs232Handshake: DBNull.Value); 
                _commandFactory.AddParameter(command, "@NetName", DbType.String);
                command.Parameters["@NetName"].Value = (NetName == null) ? (object)DBNull.Value : NetName;
                _commandFactory.AddParameter(command, "@NetPort", DbType.Int32);
                command.Parameters["@NetPort"].Value = (NetPort.HasValue ? (object)NetPort: DBNull.Value); 
                _commandFactory.AddParameter(command, "@IsEnabled", DbType.Boolean);
                command.Parameters["@IsEnabled"].Value = (IsEnabled.HasValue ? (object)IsEnabled: DBNull.Value); 
                _commandFactory.AddParameter(command, "@EndOfLine", DbType.Int32);
                command.Parameters["@EndOfLine"].Value = (EndOfLine.HasValue ? (object)EndOfLine: DBNull.Value); 
                _commandFactory.AddParameter(command, "@CharacterSet", DbType.Int32);
                command.Parameters["@CharacterSet"].Value = (CharacterSet.HasValue ? (object)CharacterSet: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintCategory", DbType.Int32);
                command.Parameters["@PrintCategory"].Value = (PrintCategory.HasValue ? (object)PrintCategory: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperSize", DbType.Int32);
                command.Parameters["@PrintPaperSize"].Value = (PrintPaperSize.HasValue ? (object)PrintPaperSize: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperMargin", DbType.Int32);
                command.Parameters["@PrintPaperMargin"].Value = (PrintPaperMargin.HasValue ? (object)PrintPaperMargin: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLandscape", DbType.Boolean);
                command.Parameters["@PrintLandscape"].Value = (PrintLandscape.HasValue ? (object)PrintLandscape: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintColor", DbType.Boolean);
                command.Parameters["@PrintColor"].Value = (PrintColor.HasValue ? (object)PrintColor: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLanguage", DbType.Int32);
                command.Parameters["@PrintLanguage"].Value = (PrintLanguage.HasValue ? (object)PrintLanguage: DBNull.Value); 
                _commandFactory.AddParameter(command, "@SwitchAction", DbType.Int32);
                command.Parameters["@SwitchAction"].Value = (SwitchAction.HasValue ? (object)SwitchAction: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticActivation", DbType.Int32);
                command.Parameters["@AntiStaticActivation"].Value = (AntiStaticActivation.HasValue ? (object)AntiStaticActivation: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticMaxDuration", DbType.Int32);
                command.Parameters["@AntiStaticMaxDuration"].Value = (AntiStaticMaxDuration.HasValue ? (object)AntiStaticMaxDuration: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticAfterDoorClosedDuration", DbType.Int32);
                command.Parameters["@AntiStaticAfterDoorClosedDuration"].Value = (AntiStaticAfterDoorClosedDuration.HasValue ? (object)AntiStaticAfterDoorClosedDuration: DBNull.Value); 
                
                command.ExecuteNonQuery();
                newID = _commandFactory.LastInsertRowId;

            }
            return newID;
                           
        }
        
        /// <summary>
        /// Creates a new Item in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Create(long? EntityId, long? SortOrder, DateTime? CreatedAt, string Name, int? PeripheralType, int? Model, int? ConnectionType, int? UsbVendorId, int? UsbProductId, string UsbSerialNumber, int? Rs232BaudRate, int? Rs232Bits, int? Rs232Parity, int? Rs232StopBits, int? Rs232Handshake, string NetName, int? NetPort, bool? IsEnabled, int? EndOfLine, int? CharacterSet, int? PrintCategory, int? PrintPaperSize, int? PrintPaperMargin, bool? PrintLandscape, bool? PrintColor, int? PrintLanguage, int? SwitchAction, int? AntiStaticActivation, int? AntiStaticMaxDuration, int? AntiStaticAfterDoorClosedDuration )
        {
            if(Name != null && Name.Length > 32) { throw new System.ArgumentException("Max length for Name is 32"); }
            if(UsbSerialNumber != null && UsbSerialNumber.Length > 256) { throw new System.ArgumentException("Max length for UsbSerialNumber is 256"); }
            if(NetName != null && NetName.Length > 256) { throw new System.ArgumentException("Max length for NetName is 256"); }
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"PeripheralEntity\" (\"EntityId\", \"SortOrder\", \"CreatedAt\", \"Name\", \"PeripheralType\", \"Model\", \"ConnectionType\", \"UsbVendorId\", \"UsbProductId\", \"UsbSerialNumber\", \"Rs232BaudRate\", \"Rs232Bits\", \"Rs232Parity\", \"Rs232StopBits\", \"Rs232Handshake\", \"NetName\", \"NetPort\", \"IsEnabled\", \"EndOfLine\", \"CharacterSet\", \"PrintCategory\", \"PrintPaperSize\", \"PrintPaperMargin\", \"PrintLandscape\", \"PrintColor\", \"PrintLanguage\", \"SwitchAction\", \"AntiStaticActivation\", \"AntiStaticMaxDuration\", \"AntiStaticAfterDoorClosedDuration\")  VALUES (@EntityId, @SortOrder, @CreatedAt, @Name, @PeripheralType, @Model, @ConnectionType, @UsbVendorId, @UsbProductId, @UsbSerialNumber, @Rs232BaudRate, @Rs232Bits, @Rs232Parity, @Rs232StopBits, @Rs232Handshake, @NetName, @NetPort, @IsEnabled, @EndOfLine, @CharacterSet, @PrintCategory, @PrintPaperSize, @PrintPaperMargin, @PrintLandscape, @PrintColor, @PrintLanguage, @SwitchAction, @AntiStaticActivation, @AntiStaticMaxDuration, @AntiStaticAfterDoorClosedDuration)";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (EntityId.HasValue ? (object)EntityId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                command.Parameters["@SortOrder"].Value = (SortOrder.HasValue ? (object)SortOrder: DBNull.Value); 
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = (CreatedAt.HasValue ? (object)CreatedAt: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = (Name == null) ? (object)DBNull.Value : Name;
                _commandFactory.AddParameter(command, "@PeripheralType", DbType.Int32);
                command.Parameters["@PeripheralType"].Value = (PeripheralType.HasValue ? (object)PeripheralType: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Model", DbType.Int32);
                command.Parameters["@Model"].Value = (Model.HasValue ? (object)Model: DBNull.Value); 
                _commandFactory.AddParameter(command, "@ConnectionType", DbType.Int32);
                command.Parameters["@ConnectionType"].Value = (ConnectionType.HasValue ? (object)ConnectionType: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbVendorId", DbType.Int32);
                command.Parameters["@UsbVendorId"].Value = (UsbVendorId.HasValue ? (object)UsbVendorId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbProductId", DbType.Int32);
                command.Parameters["@UsbProductId"].Value = (UsbProductId.HasValue ? (object)UsbProductId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbSerialNumber", DbType.String);
                command.Parameters["@UsbSerialNumber"].Value = (UsbSerialNumber == null) ? (object)DBNull.Value : UsbSerialNumber;
                _commandFactory.AddParameter(command, "@Rs232BaudRate", DbType.Int32);
                command.Parameters["@Rs232BaudRate"].Value = (Rs232BaudRate.HasValue ? (object)Rs232BaudRate: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Bits", DbType.Int32);
                command.Parameters["@Rs232Bits"].Value = (Rs232Bits.HasValue ? (object)Rs232Bits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Parity", DbType.Int32);
                command.Parameters["@Rs232Parity"].Value = (Rs232Parity.HasValue ? (object)Rs232Parity: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232StopBits", DbType.Int32);
                command.Parameters["@Rs232StopBits"].Value = (Rs232StopBits.HasValue ? (object)Rs232StopBits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Handshake", DbType.Int32);
                command.Parameters["@Rs232Handshake"].Value = (Rs232Handshake.HasValue ? (object)Rs232Handshake: DBNull.Value); 
                _commandFactory.AddParameter(command, "@NetName", DbType.String);
                command.Parameters["@NetName"].Value = (NetName == null) ? (object)DBNull.Value : NetName;
                _commandFactory.AddParameter(command, "@NetPort", DbType.Int32);
                command.Parameters["@NetPort"].Value = (NetPort.HasValue ? (object)NetPort: DBNull.Value); 
                _commandFactory.AddParameter(command, "@IsEnabled", DbType.Boolean);
                command.Parameters["@IsEnabled"].Value = (IsEnabled.HasValue ? (object)IsEnabled: DBNull.Value); 
                _commandFactory.AddParameter(command, "@EndOfLine", DbType.Int32);
                command.Parameters["@EndOfLine"].Value = (EndOfLine.HasValue ? (object)EndOfLine: DBNull.Value); 
                _commandFactory.AddParameter(command, "@CharacterSet", DbType.Int32);
                command.Parameters["@CharacterSet"].Value = (CharacterSet.HasValue ? (object)CharacterSet: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintCategory", DbType.Int32);
                command.Parameters["@PrintCategory"].Value = (PrintCategory.HasValue ? (object)PrintCategory: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperSize", DbType.Int32);
                command.Parameters["@PrintPaperSize"].Value = (PrintPaperSize.HasValue ? (object)PrintPaperSize: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperMargin", DbType.Int32);
                command.Parameters["@PrintPaperMargin"].Value = (PrintPaperMargin.HasValue ? (object)PrintPaperMargin: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLandscape", DbType.Boolean);
                command.Parameters["@PrintLandscape"].Value = (PrintLandscape.HasValue ? (object)PrintLandscape: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintColor", DbType.Boolean);
                command.Parameters["@PrintColor"].Value = (PrintColor.HasValue ? (object)PrintColor: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLanguage", DbType.Int32);
                command.Parameters["@PrintLanguage"].Value = (PrintLanguage.HasValue ? (object)PrintLanguage: DBNull.Value); 
                _commandFactory.AddParameter(command, "@SwitchAction", DbType.Int32);
                command.Parameters["@SwitchAction"].Value = (SwitchAction.HasValue ? (object)SwitchAction: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticActivation", DbType.Int32);
                command.Parameters["@AntiStaticActivation"].Value = (AntiStaticActivation.HasValue ? (object)AntiStaticActivation: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticMaxDuration", DbType.Int32);
                command.Parameters["@AntiStaticMaxDuration"].Value = (AntiStaticMaxDuration.HasValue ? (object)AntiStaticMaxDuration: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticAfterDoorClosedDuration", DbType.Int32);
                command.Parameters["@AntiStaticAfterDoorClosedDuration"].Value = (AntiStaticAfterDoorClosedDuration.HasValue ? (object)AntiStaticAfterDoorClosedDuration: DBNull.Value); 
                
                command.ExecuteNonQuery();
             }
                           
        }
        
        /// <summary>
        /// Creates a list of new items in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Create(IEnumerable<PeripheralEntity> items)
        {
            if(!items.Any()) 
                return;
            
            using (var command = _commandFactory.CreateCommand())
            {
                foreach (PeripheralEntity item in items)
                {
                    if(item.Name != null && item.Name.Length > 32) { throw new System.ArgumentException("Max length for Name is 32"); }
                    if(item.UsbSerialNumber != null && item.UsbSerialNumber.Length > 256) { throw new System.ArgumentException("Max length for UsbSerialNumber is 256"); }
                    if(item.NetName != null && item.NetName.Length > 256) { throw new System.ArgumentException("Max length for NetName is 256"); }
                    
                }
                command.Parameters.Clear();
                command.CommandText = "INSERT INTO \"PeripheralEntity\" (\"SortOrder\", \"CreatedAt\", \"Name\", \"PeripheralType\", \"Model\", \"ConnectionType\", \"UsbVendorId\", \"UsbProductId\", \"UsbSerialNumber\", \"Rs232BaudRate\", \"Rs232Bits\", \"Rs232Parity\", \"Rs232StopBits\", \"Rs232Handshake\", \"NetName\", \"NetPort\", \"IsEnabled\", \"EndOfLine\", \"CharacterSet\", \"PrintCategory\", \"PrintPaperSize\", \"PrintPaperMargin\", \"PrintLandscape\", \"PrintColor\", \"PrintLanguage\", \"SwitchAction\", \"AntiStaticActivation\", \"AntiStaticMaxDuration\", \"AntiStaticAfterDoorClosedDuration\") VALUES (@SortOrder, @CreatedAt, @Name, @PeripheralType, @Model, @ConnectionType, @UsbVendorId, @UsbProductId, @UsbSerialNumber, @Rs232BaudRate, @Rs232Bits, @Rs232Parity, @Rs232StopBits, @Rs232Handshake, @NetName, @NetPort, @IsEnabled, @EndOfLine, @CharacterSet, @PrintCategory, @PrintPaperSize, @PrintPaperMargin, @PrintLandscape, @PrintColor, @PrintLanguage, @SwitchAction, @AntiStaticActivation, @AntiStaticMaxDuration, @AntiStaticAfterDoorClosedDuration)";
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@PeripheralType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Model", DbType.Int32);
                _commandFactory.AddParameter(command, "@ConnectionType", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbVendorId", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbProductId", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbSerialNumber", DbType.String);
                _commandFactory.AddParameter(command, "@Rs232BaudRate", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Bits", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Parity", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232StopBits", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Handshake", DbType.Int32);
                _commandFactory.AddParameter(command, "@NetName", DbType.String);
                _commandFactory.AddParameter(command, "@NetPort", DbType.Int32);
                _commandFactory.AddParameter(command, "@IsEnabled", DbType.Boolean);
                _commandFactory.AddParameter(command, "@EndOfLine", DbType.Int32);
                _commandFactory.AddParameter(command, "@CharacterSet", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintCategory", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintPaperSize", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintPaperMargin", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintLandscape", DbType.Boolean);
                _commandFactory.AddParameter(command, "@PrintColor", DbType.Boolean);
                _commandFactory.AddParameter(command, "@PrintLanguage", DbType.Int32);
                _commandFactory.AddParameter(command, "@SwitchAction", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticActivation", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticMaxDuration", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticAfterDoorClosedDuration", DbType.Int32);

                foreach (PeripheralEntity item in items)
                {
                    command.Parameters["@SortOrder"].Value = item.SortOrder;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@PeripheralType"].Value = item.PeripheralType;
                    command.Parameters["@Model"].Value = item.Model;
                    command.Parameters["@ConnectionType"].Value = item.ConnectionType;
                    command.Parameters["@UsbVendorId"].Value = (item.UsbVendorId.HasValue ? (object)item.UsbVendorId: DBNull.Value); 
                    command.Parameters["@UsbProductId"].Value = (item.UsbProductId.HasValue ? (object)item.UsbProductId: DBNull.Value); 
                    command.Parameters["@UsbSerialNumber"].Value = (item.UsbSerialNumber == null) ? (object)DBNull.Value : item.UsbSerialNumber;
                    command.Parameters["@Rs232BaudRate"].Value = (item.Rs232BaudRate.HasValue ? (object)item.Rs232BaudRate: DBNull.Value); 
                    command.Parameters["@Rs232Bits"].Value = (item.Rs232Bits.HasValue ? (object)item.Rs232Bits: DBNull.Value); 
                    command.Parameters["@Rs232Parity"].Value = (item.Rs232Parity.HasValue ? (object)item.Rs232Parity: DBNull.Value); 
                    command.Parameters["@Rs232StopBits"].Value = (item.Rs232StopBits.HasValue ? (object)item.Rs232StopBits: DBNull.Value); 
                    command.Parameters["@Rs232Handshake"].Value = (item.Rs232Handshake.HasValue ? (object)item.Rs232Handshake: DBNull.Value); 
                    command.Parameters["@NetName"].Value = (item.NetName == null) ? (object)DBNull.Value : item.NetName;
                    command.Parameters["@NetPort"].Value = (item.NetPort.HasValue ? (object)item.NetPort: DBNull.Value); 
                    command.Parameters["@IsEnabled"].Value = (item.IsEnabled.HasValue ? (object)item.IsEnabled: DBNull.Value); 
                    command.Parameters["@EndOfLine"].Value = (item.EndOfLine.HasValue ? (object)item.EndOfLine: DBNull.Value); 
                    command.Parameters["@CharacterSet"].Value = (item.CharacterSet.HasValue ? (object)item.CharacterSet: DBNull.Value); 
                    command.Parameters["@PrintCategory"].Value = (item.PrintCategory.HasValue ? (object)item.PrintCategory: DBNull.Value); 
                    command.Parameters["@PrintPaperSize"].Value = (item.PrintPaperSize.HasValue ? (object)item.PrintPaperSize: DBNull.Value); 
                    command.Parameters["@PrintPaperMargin"].Value = (item.PrintPaperMargin.HasValue ? (object)item.PrintPaperMargin: DBNull.Value); 
                    command.Parameters["@PrintLandscape"].Value = (item.PrintLandscape.HasValue ? (object)item.PrintLandscape: DBNull.Value); 
                    command.Parameters["@PrintColor"].Value = (item.PrintColor.HasValue ? (object)item.PrintColor: DBNull.Value); 
                    command.Parameters["@PrintLanguage"].Value = (item.PrintLanguage.HasValue ? (object)item.PrintLanguage: DBNull.Value); 
                    command.Parameters["@SwitchAction"].Value = (item.SwitchAction.HasValue ? (object)item.SwitchAction: DBNull.Value); 
                    command.Parameters["@AntiStaticActivation"].Value = (item.AntiStaticActivation.HasValue ? (object)item.AntiStaticActivation: DBNull.Value); 
                    command.Parameters["@AntiStaticMaxDuration"].Value = (item.AntiStaticMaxDuration.HasValue ? (object)item.AntiStaticMaxDuration: DBNull.Value); 
                    command.Parameters["@AntiStaticAfterDoorClosedDuration"].Value = (item.AntiStaticAfterDoorClosedDuration.HasValue ? (object)item.AntiStaticAfterDoorClosedDuration: DBNull.Value); 
                    
                    command.ExecuteNonQuery();
                    item.EntityId = _commandFactory.LastInsertRowId;
                }
            }
        }

        #endregion Create Methods

        #region Delete Methods

        /// <summary>
        /// Deletes an item from the database
        /// </summary>
        /// <param name="item">the item instance to delete</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete( PeripheralEntity item)
        {
            if(item.IsNew) throw new ArgumentOutOfRangeException("item", "A new item cannot be deleted!");
            
        
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"PeripheralEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId: DBNull.Value); 
            
                command.ExecuteNonQuery();
            }
                           
        }

        /// <summary>
        /// Deletes all given items from the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Delete(IEnumerable<PeripheralEntity> items)
        {
            if(!items.Any()) 
                return;
            
            if(items.Any(i => i.IsNew)) throw new ArgumentOutOfRangeException("items", "A new item cannot be deleted!");
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"PeripheralEntity\" WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Prepare();
                
                foreach (var item in items)
                {
                    command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId: DBNull.Value); 
                    command.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// Deletes items from the database using the EntityId as filter
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByEntityId(long EntityId)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"PeripheralEntity\" WHERE \"EntityId\"=@EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = EntityId;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes items from the database using the Name as filter
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int DeleteByName(string Name)
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"PeripheralEntity\" WHERE \"Name\"=@Name";
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = Name;
                return command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Purge Methods

        /// <summary>
        /// Deletes all items in the PeripheralEntity table
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Purge()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "DELETE FROM \"PeripheralEntity\"";
                return command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Save Methods

        /// <summary>
        /// Inserts a new item, or updates an existing item in the database
        /// </summary>
        /// <param name="item">the new or modified item instance</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update( PeripheralEntity item)
        {
            
            using (var command = _commandFactory.CreateCommand())
            {
            
                command.CommandText = "UPDATE \"PeripheralEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"PeripheralType\" = @PeripheralType, \"Model\" = @Model, \"ConnectionType\" = @ConnectionType, \"UsbVendorId\" = @UsbVendorId, \"UsbProductId\" = @UsbProductId, \"UsbSerialNumber\" = @UsbSerialNumber, \"Rs232BaudRate\" = @Rs232BaudRate, \"Rs232Bits\" = @Rs232Bits, \"Rs232Parity\" = @Rs232Parity, \"Rs232StopBits\" = @Rs232StopBits, \"Rs232Handshake\" = @Rs232Handshake, \"NetName\" = @NetName, \"NetPort\" = @NetPort, \"IsEnabled\" = @IsEnabled, \"EndOfLine\" = @EndOfLine, \"CharacterSet\" = @CharacterSet, \"PrintCategory\" = @PrintCategory, \"PrintPaperSize\" = @PrintPaperSize, \"PrintPaperMargin\" = @PrintPaperMargin, \"PrintLandscape\" = @PrintLandscape, \"PrintColor\" = @PrintColor, \"PrintLanguage\" = @PrintLanguage, \"SwitchAction\" = @SwitchAction, \"AntiStaticActivation\" = @AntiStaticActivation, \"AntiStaticMaxDuration\" = @AntiStaticMaxDuration, \"AntiStaticAfterDoorClosedDuration\" = @AntiStaticAfterDoorClosedDuration WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                command.Parameters["@SortOrder"].Value = item.SortOrder;
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                command.Parameters["@Name"].Value = item.Name;
                _commandFactory.AddParameter(command, "@PeripheralType", DbType.Int32);
                command.Parameters["@PeripheralType"].Value = item.PeripheralType;
                _commandFactory.AddParameter(command, "@Model", DbType.Int32);
                command.Parameters["@Model"].Value = item.Model;
                _commandFactory.AddParameter(command, "@ConnectionType", DbType.Int32);
                command.Parameters["@ConnectionType"].Value = item.ConnectionType;
                _commandFactory.AddParameter(command, "@UsbVendorId", DbType.Int32);
                command.Parameters["@UsbVendorId"].Value = (item.UsbVendorId.HasValue ? (object)item.UsbVendorId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbProductId", DbType.Int32);
                command.Parameters["@UsbProductId"].Value = (item.UsbProductId.HasValue ? (object)item.UsbProductId: DBNull.Value); 
                _commandFactory.AddParameter(command, "@UsbSerialNumber", DbType.String);
                command.Parameters["@UsbSerialNumber"].Value = (item.UsbSerialNumber == null) ? (object)DBNull.Value : item.UsbSerialNumber;
                _commandFactory.AddParameter(command, "@Rs232BaudRate", DbType.Int32);
                command.Parameters["@Rs232BaudRate"].Value = (item.Rs232BaudRate.HasValue ? (object)item.Rs232BaudRate: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Bits", DbType.Int32);
                command.Parameters["@Rs232Bits"].Value = (item.Rs232Bits.HasValue ? (object)item.Rs232Bits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Parity", DbType.Int32);
                command.Parameters["@Rs232Parity"].Value = (item.Rs232Parity.HasValue ? (object)item.Rs232Parity: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232StopBits", DbType.Int32);
                command.Parameters["@Rs232StopBits"].Value = (item.Rs232StopBits.HasValue ? (object)item.Rs232StopBits: DBNull.Value); 
                _commandFactory.AddParameter(command, "@Rs232Handshake", DbType.Int32);
                command.Parameters["@Rs232Handshake"].Value = (item.Rs232Handshake.HasValue ? (object)item.Rs232Handshake: DBNull.Value); 
                _commandFactory.AddParameter(command, "@NetName", DbType.String);
                command.Parameters["@NetName"].Value = (item.NetName == null) ? (object)DBNull.Value : item.NetName;
                _commandFactory.AddParameter(command, "@NetPort", DbType.Int32);
                command.Parameters["@NetPort"].Value = (item.NetPort.HasValue ? (object)item.NetPort: DBNull.Value); 
                _commandFactory.AddParameter(command, "@IsEnabled", DbType.Boolean);
                command.Parameters["@IsEnabled"].Value = (item.IsEnabled.HasValue ? (object)item.IsEnabled: DBNull.Value); 
                _commandFactory.AddParameter(command, "@EndOfLine", DbType.Int32);
                command.Parameters["@EndOfLine"].Value = (item.EndOfLine.HasValue ? (object)item.EndOfLine: DBNull.Value); 
                _commandFactory.AddParameter(command, "@CharacterSet", DbType.Int32);
                command.Parameters["@CharacterSet"].Value = (item.CharacterSet.HasValue ? (object)item.CharacterSet: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintCategory", DbType.Int32);
                command.Parameters["@PrintCategory"].Value = (item.PrintCategory.HasValue ? (object)item.PrintCategory: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperSize", DbType.Int32);
                command.Parameters["@PrintPaperSize"].Value = (item.PrintPaperSize.HasValue ? (object)item.PrintPaperSize: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintPaperMargin", DbType.Int32);
                command.Parameters["@PrintPaperMargin"].Value = (item.PrintPaperMargin.HasValue ? (object)item.PrintPaperMargin: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLandscape", DbType.Boolean);
                command.Parameters["@PrintLandscape"].Value = (item.PrintLandscape.HasValue ? (object)item.PrintLandscape: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintColor", DbType.Boolean);
                command.Parameters["@PrintColor"].Value = (item.PrintColor.HasValue ? (object)item.PrintColor: DBNull.Value); 
                _commandFactory.AddParameter(command, "@PrintLanguage", DbType.Int32);
                command.Parameters["@PrintLanguage"].Value = (item.PrintLanguage.HasValue ? (object)item.PrintLanguage: DBNull.Value); 
                _commandFactory.AddParameter(command, "@SwitchAction", DbType.Int32);
                command.Parameters["@SwitchAction"].Value = (item.SwitchAction.HasValue ? (object)item.SwitchAction: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticActivation", DbType.Int32);
                command.Parameters["@AntiStaticActivation"].Value = (item.AntiStaticActivation.HasValue ? (object)item.AntiStaticActivation: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticMaxDuration", DbType.Int32);
                command.Parameters["@AntiStaticMaxDuration"].Value = (item.AntiStaticMaxDuration.HasValue ? (object)item.AntiStaticMaxDuration: DBNull.Value); 
                _commandFactory.AddParameter(command, "@AntiStaticAfterDoorClosedDuration", DbType.Int32);
                command.Parameters["@AntiStaticAfterDoorClosedDuration"].Value = (item.AntiStaticAfterDoorClosedDuration.HasValue ? (object)item.AntiStaticAfterDoorClosedDuration: DBNull.Value); 
                
                int rowCount = command.ExecuteNonQuery();
                if (rowCount == 0) Create(item);
                else if (rowCount != 1)
                    throw new ArgumentOutOfRangeException("item", 
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                      "Updated {0} item(s) in the database!", rowCount));
            }

        }

        /// <summary>
        /// Inserts or updates a list of items in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private void Update(IEnumerable<PeripheralEntity> items)
        {
            if(!items.Any()) 
                return;
            
            using (var command = _commandFactory.CreateCommand())
            {
            
                command.CommandText = "UPDATE \"PeripheralEntity\" SET \"SortOrder\" = @SortOrder, \"CreatedAt\" = @CreatedAt, \"Name\" = @Name, \"PeripheralType\" = @PeripheralType, \"Model\" = @Model, \"ConnectionType\" = @ConnectionType, \"UsbVendorId\" = @UsbVendorId, \"UsbProductId\" = @UsbProductId, \"UsbSerialNumber\" = @UsbSerialNumber, \"Rs232BaudRate\" = @Rs232BaudRate, \"Rs232Bits\" = @Rs232Bits, \"Rs232Parity\" = @Rs232Parity, \"Rs232StopBits\" = @Rs232StopBits, \"Rs232Handshake\" = @Rs232Handshake, \"NetName\" = @NetName, \"NetPort\" = @NetPort, \"IsEnabled\" = @IsEnabled, \"EndOfLine\" = @EndOfLine, \"CharacterSet\" = @CharacterSet, \"PrintCategory\" = @PrintCategory, \"PrintPaperSize\" = @PrintPaperSize, \"PrintPaperMargin\" = @PrintPaperMargin, \"PrintLandscape\" = @PrintLandscape, \"PrintColor\" = @PrintColor, \"PrintLanguage\" = @PrintLanguage, \"SwitchAction\" = @SwitchAction, \"AntiStaticActivation\" = @AntiStaticActivation, \"AntiStaticMaxDuration\" = @AntiStaticMaxDuration, \"AntiStaticAfterDoorClosedDuration\" = @AntiStaticAfterDoorClosedDuration WHERE \"EntityId\" = @EntityId";
                _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                _commandFactory.AddParameter(command, "@SortOrder", DbType.Int64);
                _commandFactory.AddParameter(command, "@CreatedAt", DbType.DateTime);
                _commandFactory.AddParameter(command, "@Name", DbType.String);
                _commandFactory.AddParameter(command, "@PeripheralType", DbType.Int32);
                _commandFactory.AddParameter(command, "@Model", DbType.Int32);
                _commandFactory.AddParameter(command, "@ConnectionType", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbVendorId", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbProductId", DbType.Int32);
                _commandFactory.AddParameter(command, "@UsbSerialNumber", DbType.String);
                _commandFactory.AddParameter(command, "@Rs232BaudRate", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Bits", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Parity", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232StopBits", DbType.Int32);
                _commandFactory.AddParameter(command, "@Rs232Handshake", DbType.Int32);
                _commandFactory.AddParameter(command, "@NetName", DbType.String);
                _commandFactory.AddParameter(command, "@NetPort", DbType.Int32);
                _commandFactory.AddParameter(command, "@IsEnabled", DbType.Boolean);
                _commandFactory.AddParameter(command, "@EndOfLine", DbType.Int32);
                _commandFactory.AddParameter(command, "@CharacterSet", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintCategory", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintPaperSize", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintPaperMargin", DbType.Int32);
                _commandFactory.AddParameter(command, "@PrintLandscape", DbType.Boolean);
                _commandFactory.AddParameter(command, "@PrintColor", DbType.Boolean);
                _commandFactory.AddParameter(command, "@PrintLanguage", DbType.Int32);
                _commandFactory.AddParameter(command, "@SwitchAction", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticActivation", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticMaxDuration", DbType.Int32);
                _commandFactory.AddParameter(command, "@AntiStaticAfterDoorClosedDuration", DbType.Int32);
                command.Prepare();
                foreach (var item in items)
                {
                
                    command.Parameters["@EntityId"].Value = (item.EntityId.HasValue ? (object)item.EntityId: DBNull.Value); 
                    command.Parameters["@SortOrder"].Value = item.SortOrder;
                    command.Parameters["@CreatedAt"].Value = item.CreatedAt;
                    command.Parameters["@Name"].Value = item.Name;
                    command.Parameters["@PeripheralType"].Value = item.PeripheralType;
                    command.Parameters["@Model"].Value = item.Model;
                    command.Parameters["@ConnectionType"].Value = item.ConnectionType;
                    command.Parameters["@UsbVendorId"].Value = (item.UsbVendorId.HasValue ? (object)item.UsbVendorId: DBNull.Value); 
                    command.Parameters["@UsbProductId"].Value = (item.UsbProductId.HasValue ? (object)item.UsbProductId: DBNull.Value); 
                    command.Parameters["@UsbSerialNumber"].Value = (item.UsbSerialNumber == null) ? (object)DBNull.Value : item.UsbSerialNumber;
                    command.Parameters["@Rs232BaudRate"].Value = (item.Rs232BaudRate.HasValue ? (object)item.Rs232BaudRate: DBNull.Value); 
                    command.Parameters["@Rs232Bits"].Value = (item.Rs232Bits.HasValue ? (object)item.Rs232Bits: DBNull.Value); 
                    command.Parameters["@Rs232Parity"].Value = (item.Rs232Parity.HasValue ? (object)item.Rs232Parity: DBNull.Value); 
                    command.Parameters["@Rs232StopBits"].Value = (item.Rs232StopBits.HasValue ? (object)item.Rs232StopBits: DBNull.Value); 
                    command.Parameters["@Rs232Handshake"].Value = (item.Rs232Handshake.HasValue ? (object)item.Rs232Handshake: DBNull.Value); 
                    command.Parameters["@NetName"].Value = (item.NetName == null) ? (object)DBNull.Value : item.NetName;
                    command.Parameters["@NetPort"].Value = (item.NetPort.HasValue ? (object)item.NetPort: DBNull.Value); 
                    command.Parameters["@IsEnabled"].Value = (item.IsEnabled.HasValue ? (object)item.IsEnabled: DBNull.Value); 
                    command.Parameters["@EndOfLine"].Value = (item.EndOfLine.HasValue ? (object)item.EndOfLine: DBNull.Value); 
                    command.Parameters["@CharacterSet"].Value = (item.CharacterSet.HasValue ? (object)item.CharacterSet: DBNull.Value); 
                    command.Parameters["@PrintCategory"].Value = (item.PrintCategory.HasValue ? (object)item.PrintCategory: DBNull.Value); 
                    command.Parameters["@PrintPaperSize"].Value = (item.PrintPaperSize.HasValue ? (object)item.PrintPaperSize: DBNull.Value); 
                    command.Parameters["@PrintPaperMargin"].Value = (item.PrintPaperMargin.HasValue ? (object)item.PrintPaperMargin: DBNull.Value); 
                    command.Parameters["@PrintLandscape"].Value = (item.PrintLandscape.HasValue ? (object)item.PrintLandscape: DBNull.Value); 
                    command.Parameters["@PrintColor"].Value = (item.PrintColor.HasValue ? (object)item.PrintColor: DBNull.Value); 
                    command.Parameters["@PrintLanguage"].Value = (item.PrintLanguage.HasValue ? (object)item.PrintLanguage: DBNull.Value); 
                    command.Parameters["@SwitchAction"].Value = (item.SwitchAction.HasValue ? (object)item.SwitchAction: DBNull.Value); 
                    command.Parameters["@AntiStaticActivation"].Value = (item.AntiStaticActivation.HasValue ? (object)item.AntiStaticActivation: DBNull.Value); 
                    command.Parameters["@AntiStaticMaxDuration"].Value = (item.AntiStaticMaxDuration.HasValue ? (object)item.AntiStaticMaxDuration: DBNull.Value); 
                    command.Parameters["@AntiStaticAfterDoorClosedDuration"].Value = (item.AntiStaticAfterDoorClosedDuration.HasValue ? (object)item.AntiStaticAfterDoorClosedDuration: DBNull.Value); 
                    
                    int rowCount = command.ExecuteNonQuery();
                    if (rowCount == 0) Create(item);
                    else if (rowCount != 1)
                        throw new ArgumentOutOfRangeException("item", 
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                          "Updated {0} item(s) in the database!", rowCount));
                }
            }

        }
        
        /// <summary>
        /// Inserts a new item, or updates an existing item in the database
        /// </summary>
        /// <param name="item">the new or modified item instance</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save( PeripheralEntity item)
        {
            if(item.IsNew)
                Create(item);
            else 
                Update(item);
        }

        /// <summary>
        /// Inserts a list of new items, or updates an existing list of items in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public void Save(IEnumerable<PeripheralEntity> items)
        {
            Update(items.Where(i => !i.IsNew));
            Create(items.Where(i => i.IsNew));
        }
        #endregion Save Methods




        #region Select Methods
          
        /// <summary>
        /// Get a list of all item instances in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> ToList()
        {
            var list = new List<PeripheralEntity>();
            
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT * FROM \"PeripheralEntity\"";
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Get a list of all item instances in the database
        /// </summary>

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public PeripheralEntity[] ToArray()
        {
            var list = ToList();
            return list.ToArray();
            
        }
        
        /// <summary>
        /// Get up to a given count of items instances in the database
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> ToList(int count)
        {
            var list = new List<PeripheralEntity>();

            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = string.Format("SELECT * FROM \"PeripheralEntity\" ORDER BY \"EntityId\" LIMIT({0}) ", count);
                ExecuteReader(command, list);
            }
            return list;
        }

        /// <summary>
        /// Get up to a given count of items instances in the database
        /// </summary>

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public PeripheralEntity[] ToArray(int count)
        {
            var list = ToList(count);
            return list.ToArray();
        }




        /// <summary>
        /// Executes the select command against the database and fills the items in the list.
        /// </summary>
        /// <param name="EntityId">
        /// A <see cref="System.Nullable&lt;long&gt;"/>
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> SelectByEntityId(long? EntityId)
        {
            var list = new List<PeripheralEntity>();
            
            using (var command = _commandFactory.CreateCommand())
            {
            
                if(EntityId != null)
                {
                    command.CommandText = "SELECT * FROM \"PeripheralEntity\" WHERE \"EntityId\"=@EntityId";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                    command.CommandText = "SELECT * FROM \"PeripheralEntity\" WHERE \"EntityId\" IS NULL";
                
                
            
                ExecuteReader(command, list);
            }
            return list;
        }
           


        /// <summary>
        /// Executes the select command against the database and fills the items in the list.
        /// </summary>
        /// <param name="EntityId">
        /// A <see cref="System.Nullable&lt;long&gt;"/>
        /// </param>
        /// <param name="count">
        /// The maximum number of records to retreive
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> SelectByEntityId(long? EntityId, int count)
        {
            var list = new List<PeripheralEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (EntityId != null)
                {
                    command.CommandText = @"SELECT * FROM ""PeripheralEntity"" WHERE ""EntityId""=@EntityId ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@EntityId", DbType.Int64);
                    command.Parameters["@EntityId"].Value = EntityId;
                }
                else
                    command.CommandText = @"SELECT * FROM ""PeripheralEntity"" WHERE ""EntityId"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";

                ExecuteReader(command, list);
            }
            return list;
        }
     
        /// <summary>
        /// Executes the select command against the database and fills the items in the list.
        /// </summary>
        /// <param name="Name">
        /// A <see cref="System.String"/>
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> SelectByName(string Name)
        {
            var list = new List<PeripheralEntity>();
            
            using (var command = _commandFactory.CreateCommand())
            {
            
                if(Name != null)
                {
                    command.CommandText = "SELECT * FROM \"PeripheralEntity\" WHERE \"Name\"=@Name";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    command.Parameters["@Name"].Value = Name;
                }
                else
                    command.CommandText = "SELECT * FROM \"PeripheralEntity\" WHERE \"Name\" IS NULL";
                
                
            
                ExecuteReader(command, list);
            }
            return list;
        }
           


        /// <summary>
        /// Executes the select command against the database and fills the items in the list.
        /// </summary>
        /// <param name="Name">
        /// A <see cref="System.String"/>
        /// </param>
        /// <param name="count">
        /// The maximum number of records to retreive
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public ICollection<PeripheralEntity> SelectByName(string Name, int count)
        {
            var list = new List<PeripheralEntity>();

            using (var command = _commandFactory.CreateCommand())
            {

                if (Name != null)
                {
                    command.CommandText = @"SELECT * FROM ""PeripheralEntity"" WHERE ""Name""=@Name ORDER BY ""EntityId"" LIMIT(" + count + ")";
                    _commandFactory.AddParameter(command, "@Name", DbType.String);
                    command.Parameters["@Name"].Value = Name;
                }
                else
                    command.CommandText = @"SELECT * FROM ""PeripheralEntity"" WHERE ""Name"" IS NULL ORDER BY ""EntityId"" LIMIT(" + count + ")";

                ExecuteReader(command, list);
            }
            return list;
        }
     
        #endregion Select Methods

        /// <summary>
        /// Get the count of the database table
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Count()
        {
            using (var command = _commandFactory.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM \"PeripheralEntity\"";
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
