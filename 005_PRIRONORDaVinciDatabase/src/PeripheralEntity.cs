namespace PRIRONOR.DaVinci.Database
{
    using System;

    /// <summary>
    /// PeripheralEntity
    /// </summary>
    public class PeripheralEntity : ICloneable
    {
        #region Max Lengths
        /// <summary>
        /// Maximum length of Name
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Name_Max_Length = 32;

        /// <summary>
        /// Maximum length of UsbSerialNumber
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int UsbSerialNumber_Max_Length = 256;

        /// <summary>
        /// Maximum length of NetName
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int NetName_Max_Length = 256;
        #endregion Max Lengths

        #region Private members
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long? _EntityId = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _SortOrder = default(long);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt = default(DateTime);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Name = default(string);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _PeripheralType = default(int);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Model = default(int);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _ConnectionType = default(int);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _UsbVendorId = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _UsbProductId = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _UsbSerialNumber = default(string);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _Rs232BaudRate = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _Rs232Bits = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _Rs232Parity = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _Rs232StopBits = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _Rs232Handshake = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _NetName = default(string);

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _NetPort = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool? _IsEnabled = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _EndOfLine = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _CharacterSet = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _PrintCategory = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _PrintPaperSize = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _PrintPaperMargin = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool? _PrintLandscape = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool? _PrintColor = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _PrintLanguage = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _SwitchAction = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _AntiStaticActivation = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _AntiStaticMaxDuration = null;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int? _AntiStaticAfterDoorClosedDuration = null;
        #endregion Private members

        #region Properties
        /// <summary>
        /// EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId
        {
            get
            {
                return this._EntityId;
            }

            internal set
            {
                this._EntityId = value;
            }
        }

        /// <summary>
        /// SortOrder
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long SortOrder
        {
            get
            {
                return this._SortOrder;
            }

            set
            {
                this._SortOrder = value;
            }
        }

        /// <summary>
        /// CreatedAt
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get
            {
                return this._CreatedAt;
            }

            set
            {
                this._CreatedAt = value;
            }
        }

        /// <summary>
        /// Name - (max. length: 32)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                if (value != null && value.Length > PeripheralEntity.Name_Max_Length)
                {
                    throw new ArgumentException("Max length for Name is " + PeripheralEntity.Name_Max_Length);
                }

                this._Name = value;
            }
        }

        /// <summary>
        /// PeripheralType
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int PeripheralType
        {
            get
            {
                return this._PeripheralType;
            }

            set
            {
                this._PeripheralType = value;
            }
        }

        /// <summary>
        /// Model
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Model
        {
            get
            {
                return this._Model;
            }

            set
            {
                this._Model = value;
            }
        }

        /// <summary>
        /// ConnectionType
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int ConnectionType
        {
            get
            {
                return this._ConnectionType;
            }

            set
            {
                this._ConnectionType = value;
            }
        }

        /// <summary>
        /// UsbVendorId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? UsbVendorId
        {
            get
            {
                return this._UsbVendorId;
            }

            set
            {
                this._UsbVendorId = value;
            }
        }

        /// <summary>
        /// UsbProductId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? UsbProductId
        {
            get
            {
                return this._UsbProductId;
            }

            set
            {
                this._UsbProductId = value;
            }
        }

        /// <summary>
        /// UsbSerialNumber - (max. length: 256)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string UsbSerialNumber
        {
            get
            {
                return this._UsbSerialNumber;
            }

            set
            {
                if (value != null && value.Length > PeripheralEntity.UsbSerialNumber_Max_Length)
                {
                    throw new ArgumentException("Max length for UsbSerialNumber is " + PeripheralEntity.UsbSerialNumber_Max_Length);
                }

                this._UsbSerialNumber = value;
            }
        }

        /// <summary>
        /// Rs232BaudRate
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? Rs232BaudRate
        {
            get
            {
                return this._Rs232BaudRate;
            }

            set
            {
                this._Rs232BaudRate = value;
            }
        }

        /// <summary>
        /// Rs232Bits
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? Rs232Bits
        {
            get
            {
                return this._Rs232Bits;
            }

            set
            {
                this._Rs232Bits = value;
            }
        }

        /// <summary>
        /// Rs232Parity
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? Rs232Parity
        {
            get
            {
                return this._Rs232Parity;
            }

            set
            {
                this._Rs232Parity = value;
            }
        }

        /// <summary>
        /// Rs232StopBits
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? Rs232StopBits
        {
            get
            {
                return this._Rs232StopBits;
            }

            set
            {
                this._Rs232StopBits = value;
            }
        }

        /// <summary>
        /// Rs232Handshake
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? Rs232Handshake
        {
            get
            {
                return this._Rs232Handshake;
            }

            set
            {
                this._Rs232Handshake = value;
            }
        }

        /// <summary>
        /// NetName - (max. length: 256)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string NetName
        {
            get
            {
                return this._NetName;
            }

            set
            {
                if (value != null && value.Length > PeripheralEntity.NetName_Max_Length)
                {
                    throw new ArgumentException("Max length for NetName is " + PeripheralEntity.NetName_Max_Length);
                }

                this._NetName = value;
            }
        }

        /// <summary>
        /// NetPort
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? NetPort
        {
            get
            {
                return this._NetPort;
            }

            set
            {
                this._NetPort = value;
            }
        }

        /// <summary>
        /// IsEnabled
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool? IsEnabled
        {
            get
            {
                return this._IsEnabled;
            }

            set
            {
                this._IsEnabled = value;
            }
        }

        /// <summary>
        /// EndOfLine
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? EndOfLine
        {
            get
            {
                return this._EndOfLine;
            }

            set
            {
                this._EndOfLine = value;
            }
        }

        /// <summary>
        /// CharacterSet
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? CharacterSet
        {
            get
            {
                return this._CharacterSet;
            }

            set
            {
                this._CharacterSet = value;
            }
        }

        /// <summary>
        /// PrintCategory
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? PrintCategory
        {
            get
            {
                return this._PrintCategory;
            }

            set
            {
                this._PrintCategory = value;
            }
        }

        /// <summary>
        /// PrintPaperSize
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? PrintPaperSize
        {
            get
            {
                return this._PrintPaperSize;
            }

            set
            {
                this._PrintPaperSize = value;
            }
        }

        /// <summary>
        /// PrintPaperMargin
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? PrintPaperMargin
        {
            get
            {
                return this._PrintPaperMargin;
            }

            set
            {
                this._PrintPaperMargin = value;
            }
        }

        /// <summary>
        /// PrintLandscape
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool? PrintLandscape
        {
            get
            {
                return this._PrintLandscape;
            }

            set
            {
                this._PrintLandscape = value;
            }
        }

        /// <summary>
        /// PrintColor
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool? PrintColor
        {
            get
            {
                return this._PrintColor;
            }

            set
            {
                this._PrintColor = value;
            }
        }

        /// <summary>
        /// PrintLanguage
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? PrintLanguage
        {
            get
            {
                return this._PrintLanguage;
            }

            set
            {
                this._PrintLanguage = value;
            }
        }

        /// <summary>
        /// SwitchAction
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? SwitchAction
        {
            get
            {
                return this._SwitchAction;
            }

            set
            {
                this._SwitchAction = value;
            }
        }

        /// <summary>
        /// AntiStaticActivation
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? AntiStaticActivation
        {
            get
            {
                return this._AntiStaticActivation;
            }

            set
            {
                this._AntiStaticActivation = value;
            }
        }

        /// <summary>
        /// AntiStaticMaxDuration
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? AntiStaticMaxDuration
        {
            get
            {
                return this._AntiStaticMaxDuration;
            }

            set
            {
                this._AntiStaticMaxDuration = value;
            }
        }

        /// <summary>
        /// AntiStaticAfterDoorClosedDuration
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int? AntiStaticAfterDoorClosedDuration
        {
            get
            {
                return this._AntiStaticAfterDoorClosedDuration;
            }

            set
            {
                this._AntiStaticAfterDoorClosedDuration = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !EntityId.HasValue;
            }
        }
        #endregion Properties

        #region Clone
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
			return new PeripheralEntity 
			{
				SortOrder = this.SortOrder,
				CreatedAt = this.CreatedAt,
				Name = this.Name,
				PeripheralType = this.PeripheralType,
				Model = this.Model,
				ConnectionType = this.ConnectionType,
				UsbVendorId = this.UsbVendorId,
				UsbProductId = this.UsbProductId,
				UsbSerialNumber = this.UsbSerialNumber,
				Rs232BaudRate = this.Rs232BaudRate,
				Rs232Bits = this.Rs232Bits,
				Rs232Parity = this.Rs232Parity,
				Rs232StopBits = this.Rs232StopBits,
				Rs232Handshake = this.Rs232Handshake,
				NetName = this.NetName,
				NetPort = this.NetPort,
				IsEnabled = this.IsEnabled,
				EndOfLine = this.EndOfLine,
				CharacterSet = this.CharacterSet,
				PrintCategory = this.PrintCategory,
				PrintPaperSize = this.PrintPaperSize,
				PrintPaperMargin = this.PrintPaperMargin,
				PrintLandscape = this.PrintLandscape,
				PrintColor = this.PrintColor,
				PrintLanguage = this.PrintLanguage,
				SwitchAction = this.SwitchAction,
				AntiStaticActivation = this.AntiStaticActivation,
				AntiStaticMaxDuration = this.AntiStaticMaxDuration,
				AntiStaticAfterDoorClosedDuration = this.AntiStaticAfterDoorClosedDuration,
				 
            };
        }
        #endregion Clone
 

        /// <summary>
        /// Initializes a new instance of the <see cref="PeripheralEntity"/> class.
        /// </summary>
        public PeripheralEntity()
        {
            this.CreatedAt = DateTime.UtcNow;
        }
    }
}
