using System;

namespace PRIRONOR.DaVinci.Database
{
    public class MethodEntity : ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int CreatedBy_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int LastEditedBy_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int MethodName_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Comment_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdName1_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdName2_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdName3_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdDefault1_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdDefault2_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskIdDefault3_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdName1_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdName2_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdName3_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdDefault1_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdDefault2_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ResultIdDefault3_Max_Length = 32;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ProtocolConfiguration_Max_Length = 256;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskLabelText_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int TaskLabelBarcode_Max_Length = 256;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int String1_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int String2_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int String3_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ProtocolConfigurationTask_Max_Length = 256;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ProtocolConfigurationItem_Max_Length = 256;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ItemLabelText_Max_Length = 512;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ItemLabelBarcode_Max_Length = 256;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int ProtocolTitle_Max_Length = 32;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _EntityId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _SortOrder;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _CreatedBy;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Status;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _LastEditedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _LastEditedBy;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _Version;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _MethodType;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _MethodName;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _MethodGroup;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _Comment;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _PredefinedItems;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _TaskIdCount;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdName1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdName2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdName3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdDefault1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdDefault2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskIdDefault3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _TaskIdMode1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _TaskIdMode2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _TaskIdMode3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ResultIdCount;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdName1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdName2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdName3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdDefault1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdDefault2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ResultIdDefault3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ResultIdMode1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ResultIdMode2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _ResultIdMode3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _ToleranceProfileId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _InfoUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _Locked;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _LftStartup;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _PreTareWeight;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _PreTareWeightUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AutoZeroThreshold;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AutoZeroThresholdUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AutoTareThreshold;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AutoTareThresholdUnit;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AutoProtocol;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _AutoTaskLabel;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _AutoExport;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _AutoWeightTransfer;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ProtocolConfiguration;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _TaskLabelTemplate;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskLabelText;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _TaskLabelBarcode;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _TaskLabelBarcodeDelimiter;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int4;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int5;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int6;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int7;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _Bool1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _Bool2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _Bool3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _String1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _String2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _String3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Decimal1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Decimal2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _Decimal3;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ProtocolConfigurationTask;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ProtocolConfigurationItem;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Boolean _AutoItemLabel;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ItemLabelTemplate;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ItemLabelText;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ItemLabelBarcode;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ItemLabelBarcodeDelimiter;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int8;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int9;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _BarcodeScannerDataDestination;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _PreTareWeightPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AutoZeroThresholdPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AutoTareThresholdPrecision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int10;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int11;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AntistaticStaticDetectMode;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _AntistaticStaticDetectDisplayApprWeighingError;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Decimal> _AntistaticStaticDetectDetectionThreshold;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Int32 _AntistaticIonizerState;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _AntistaticIonizerDuration;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private String _ProtocolTitle;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _IsAutomaticTaskCompletionEnabled;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _IsSmartTracEnabled;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _TaskLabelCount;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _ItemLabelCount;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _Bool5;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _LabelCuttingMode;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Boolean> _Bool4;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int12;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int32> _Int13;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> EntityId
        {
            get { return _EntityId; }
            internal set { _EntityId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set { _CreatedAt = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String CreatedBy
        {
            get { return _CreatedBy; }
            set
            {
                if (value != null && value.Length > CreatedBy_Max_Length)
                {
                    throw new ArgumentException("Max length for CreatedBy is " + CreatedBy_Max_Length);
                }
                _CreatedBy = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime LastEditedAt
        {
            get { return _LastEditedAt; }
            set { _LastEditedAt = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String LastEditedBy
        {
            get { return _LastEditedBy; }
            set
            {
                if (value != null && value.Length > LastEditedBy_Max_Length)
                {
                    throw new ArgumentException("Max length for LastEditedBy is " + LastEditedBy_Max_Length);
                }
                _LastEditedBy = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 MethodType
        {
            get { return _MethodType; }
            set { _MethodType = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String MethodName
        {
            get { return _MethodName; }
            set
            {
                if (value != null && value.Length > MethodName_Max_Length)
                {
                    throw new ArgumentException("Max length for MethodName is " + MethodName_Max_Length);
                }
                _MethodName = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 MethodGroup
        {
            get { return _MethodGroup; }
            set { _MethodGroup = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String Comment
        {
            get { return _Comment; }
            set
            {
                if (value != null && value.Length > Comment_Max_Length)
                {
                    throw new ArgumentException("Max length for Comment is " + Comment_Max_Length);
                }
                _Comment = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean PredefinedItems
        {
            get { return _PredefinedItems; }
            set { _PredefinedItems = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 TaskIdCount
        {
            get { return _TaskIdCount; }
            set { _TaskIdCount = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdName1
        {
            get { return _TaskIdName1; }
            set
            {
                if (value != null && value.Length > TaskIdName1_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdName1 is " + TaskIdName1_Max_Length);
                }
                _TaskIdName1 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdName2
        {
            get { return _TaskIdName2; }
            set
            {
                if (value != null && value.Length > TaskIdName2_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdName2 is " + TaskIdName2_Max_Length);
                }
                _TaskIdName2 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdName3
        {
            get { return _TaskIdName3; }
            set
            {
                if (value != null && value.Length > TaskIdName3_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdName3 is " + TaskIdName3_Max_Length);
                }
                _TaskIdName3 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdDefault1
        {
            get { return _TaskIdDefault1; }
            set
            {
                if (value != null && value.Length > TaskIdDefault1_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdDefault1 is " + TaskIdDefault1_Max_Length);
                }
                _TaskIdDefault1 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdDefault2
        {
            get { return _TaskIdDefault2; }
            set
            {
                if (value != null && value.Length > TaskIdDefault2_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdDefault2 is " + TaskIdDefault2_Max_Length);
                }
                _TaskIdDefault2 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskIdDefault3
        {
            get { return _TaskIdDefault3; }
            set
            {
                if (value != null && value.Length > TaskIdDefault3_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskIdDefault3 is " + TaskIdDefault3_Max_Length);
                }
                _TaskIdDefault3 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 TaskIdMode1
        {
            get { return _TaskIdMode1; }
            set { _TaskIdMode1 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 TaskIdMode2
        {
            get { return _TaskIdMode2; }
            set { _TaskIdMode2 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 TaskIdMode3
        {
            get { return _TaskIdMode3; }
            set { _TaskIdMode3 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ResultIdCount
        {
            get { return _ResultIdCount; }
            set { _ResultIdCount = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdName1
        {
            get { return _ResultIdName1; }
            set
            {
                if (value != null && value.Length > ResultIdName1_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdName1 is " + ResultIdName1_Max_Length);
                }
                _ResultIdName1 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdName2
        {
            get { return _ResultIdName2; }
            set
            {
                if (value != null && value.Length > ResultIdName2_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdName2 is " + ResultIdName2_Max_Length);
                }
                _ResultIdName2 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdName3
        {
            get { return _ResultIdName3; }
            set
            {
                if (value != null && value.Length > ResultIdName3_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdName3 is " + ResultIdName3_Max_Length);
                }
                _ResultIdName3 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdDefault1
        {
            get { return _ResultIdDefault1; }
            set
            {
                if (value != null && value.Length > ResultIdDefault1_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdDefault1 is " + ResultIdDefault1_Max_Length);
                }
                _ResultIdDefault1 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdDefault2
        {
            get { return _ResultIdDefault2; }
            set
            {
                if (value != null && value.Length > ResultIdDefault2_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdDefault2 is " + ResultIdDefault2_Max_Length);
                }
                _ResultIdDefault2 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ResultIdDefault3
        {
            get { return _ResultIdDefault3; }
            set
            {
                if (value != null && value.Length > ResultIdDefault3_Max_Length)
                {
                    throw new ArgumentException("Max length for ResultIdDefault3 is " + ResultIdDefault3_Max_Length);
                }
                _ResultIdDefault3 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ResultIdMode1
        {
            get { return _ResultIdMode1; }
            set { _ResultIdMode1 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ResultIdMode2
        {
            get { return _ResultIdMode2; }
            set { _ResultIdMode2 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 ResultIdMode3
        {
            get { return _ResultIdMode3; }
            set { _ResultIdMode3 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int64 ToleranceProfileId
        {
            get { return _ToleranceProfileId; }
            set { _ToleranceProfileId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> InfoUnit
        {
            get { return _InfoUnit; }
            set { _InfoUnit = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean Locked
        {
            get { return _Locked; }
            set { _Locked = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean LftStartup
        {
            get { return _LftStartup; }
            set { _LftStartup = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> PreTareWeight
        {
            get { return _PreTareWeight; }
            set { _PreTareWeight = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> PreTareWeightUnit
        {
            get { return _PreTareWeightUnit; }
            set { _PreTareWeightUnit = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AutoZeroThreshold
        {
            get { return _AutoZeroThreshold; }
            set { _AutoZeroThreshold = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AutoZeroThresholdUnit
        {
            get { return _AutoZeroThresholdUnit; }
            set { _AutoZeroThresholdUnit = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AutoTareThreshold
        {
            get { return _AutoTareThreshold; }
            set { _AutoTareThreshold = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AutoTareThresholdUnit
        {
            get { return _AutoTareThresholdUnit; }
            set { _AutoTareThresholdUnit = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AutoProtocol
        {
            get { return _AutoProtocol; }
            set { _AutoProtocol = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean AutoTaskLabel
        {
            get { return _AutoTaskLabel; }
            set { _AutoTaskLabel = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean AutoExport
        {
            get { return _AutoExport; }
            set { _AutoExport = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean AutoWeightTransfer
        {
            get { return _AutoWeightTransfer; }
            set { _AutoWeightTransfer = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ProtocolConfiguration
        {
            get { return _ProtocolConfiguration; }
            set
            {
                if (value != null && value.Length > ProtocolConfiguration_Max_Length)
                {
                    throw new ArgumentException("Max length for ProtocolConfiguration is " + ProtocolConfiguration_Max_Length);
                }
                _ProtocolConfiguration = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> TaskLabelTemplate
        {
            get { return _TaskLabelTemplate; }
            set { _TaskLabelTemplate = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskLabelText
        {
            get { return _TaskLabelText; }
            set
            {
                if (value != null && value.Length > TaskLabelText_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskLabelText is " + TaskLabelText_Max_Length);
                }
                _TaskLabelText = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String TaskLabelBarcode
        {
            get { return _TaskLabelBarcode; }
            set
            {
                if (value != null && value.Length > TaskLabelBarcode_Max_Length)
                {
                    throw new ArgumentException("Max length for TaskLabelBarcode is " + TaskLabelBarcode_Max_Length);
                }
                _TaskLabelBarcode = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> TaskLabelBarcodeDelimiter
        {
            get { return _TaskLabelBarcodeDelimiter; }
            set { _TaskLabelBarcodeDelimiter = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int1
        {
            get { return _Int1; }
            set { _Int1 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int2
        {
            get { return _Int2; }
            set { _Int2 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int3
        {
            get { return _Int3; }
            set { _Int3 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int4
        {
            get { return _Int4; }
            set { _Int4 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int5
        {
            get { return _Int5; }
            set { _Int5 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int6
        {
            get { return _Int6; }
            set { _Int6 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int7
        {
            get { return _Int7; }
            set { _Int7 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> Bool1
        {
            get { return _Bool1; }
            set { _Bool1 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> Bool2
        {
            get { return _Bool2; }
            set { _Bool2 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> Bool3
        {
            get { return _Bool3; }
            set { _Bool3 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String String1
        {
            get { return _String1; }
            set
            {
                if (value != null && value.Length > String1_Max_Length)
                {
                    throw new ArgumentException("Max length for String1 is " + String1_Max_Length);
                }
                _String1 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String String2
        {
            get { return _String2; }
            set
            {
                if (value != null && value.Length > String2_Max_Length)
                {
                    throw new ArgumentException("Max length for String2 is " + String2_Max_Length);
                }
                _String2 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String String3
        {
            get { return _String3; }
            set
            {
                if (value != null && value.Length > String3_Max_Length)
                {
                    throw new ArgumentException("Max length for String3 is " + String3_Max_Length);
                }
                _String3 = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Decimal1
        {
            get { return _Decimal1; }
            set { _Decimal1 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Decimal2
        {
            get { return _Decimal2; }
            set { _Decimal2 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> Decimal3
        {
            get { return _Decimal3; }
            set { _Decimal3 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ProtocolConfigurationTask
        {
            get { return _ProtocolConfigurationTask; }
            set
            {
                if (value != null && value.Length > ProtocolConfigurationTask_Max_Length)
                {
                    throw new ArgumentException("Max length for ProtocolConfigurationTask is " + ProtocolConfigurationTask_Max_Length);
                }
                _ProtocolConfigurationTask = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ProtocolConfigurationItem
        {
            get { return _ProtocolConfigurationItem; }
            set
            {
                if (value != null && value.Length > ProtocolConfigurationItem_Max_Length)
                {
                    throw new ArgumentException("Max length for ProtocolConfigurationItem is " + ProtocolConfigurationItem_Max_Length);
                }
                _ProtocolConfigurationItem = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Boolean AutoItemLabel
        {
            get { return _AutoItemLabel; }
            set { _AutoItemLabel = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ItemLabelTemplate
        {
            get { return _ItemLabelTemplate; }
            set { _ItemLabelTemplate = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ItemLabelText
        {
            get { return _ItemLabelText; }
            set
            {
                if (value != null && value.Length > ItemLabelText_Max_Length)
                {
                    throw new ArgumentException("Max length for ItemLabelText is " + ItemLabelText_Max_Length);
                }
                _ItemLabelText = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ItemLabelBarcode
        {
            get { return _ItemLabelBarcode; }
            set
            {
                if (value != null && value.Length > ItemLabelBarcode_Max_Length)
                {
                    throw new ArgumentException("Max length for ItemLabelBarcode is " + ItemLabelBarcode_Max_Length);
                }
                _ItemLabelBarcode = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ItemLabelBarcodeDelimiter
        {
            get { return _ItemLabelBarcodeDelimiter; }
            set { _ItemLabelBarcodeDelimiter = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int8
        {
            get { return _Int8; }
            set { _Int8 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int9
        {
            get { return _Int9; }
            set { _Int9 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> BarcodeScannerDataDestination
        {
            get { return _BarcodeScannerDataDestination; }
            set { _BarcodeScannerDataDestination = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> PreTareWeightPrecision
        {
            get { return _PreTareWeightPrecision; }
            set { _PreTareWeightPrecision = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AutoZeroThresholdPrecision
        {
            get { return _AutoZeroThresholdPrecision; }
            set { _AutoZeroThresholdPrecision = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AutoTareThresholdPrecision
        {
            get { return _AutoTareThresholdPrecision; }
            set { _AutoTareThresholdPrecision = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int10
        {
            get { return _Int10; }
            set { _Int10 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int11
        {
            get { return _Int11; }
            set { _Int11 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AntistaticStaticDetectMode
        {
            get { return _AntistaticStaticDetectMode; }
            set { _AntistaticStaticDetectMode = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> AntistaticStaticDetectDisplayApprWeighingError
        {
            get { return _AntistaticStaticDetectDisplayApprWeighingError; }
            set { _AntistaticStaticDetectDisplayApprWeighingError = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Decimal> AntistaticStaticDetectDetectionThreshold
        {
            get { return _AntistaticStaticDetectDetectionThreshold; }
            set { _AntistaticStaticDetectDetectionThreshold = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Int32 AntistaticIonizerState
        {
            get { return _AntistaticIonizerState; }
            set { _AntistaticIonizerState = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> AntistaticIonizerDuration
        {
            get { return _AntistaticIonizerDuration; }
            set { _AntistaticIonizerDuration = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public String ProtocolTitle
        {
            get { return _ProtocolTitle; }
            set
            {
                if (value != null && value.Length > ProtocolTitle_Max_Length)
                {
                    throw new ArgumentException("Max length for ProtocolTitle is " + ProtocolTitle_Max_Length);
                }
                _ProtocolTitle = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> IsAutomaticTaskCompletionEnabled
        {
            get { return _IsAutomaticTaskCompletionEnabled; }
            set { _IsAutomaticTaskCompletionEnabled = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> IsSmartTracEnabled
        {
            get { return _IsSmartTracEnabled; }
            set { _IsSmartTracEnabled = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> TaskLabelCount
        {
            get { return _TaskLabelCount; }
            set { _TaskLabelCount = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> ItemLabelCount
        {
            get { return _ItemLabelCount; }
            set { _ItemLabelCount = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> Bool5
        {
            get { return _Bool5; }
            set { _Bool5 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> LabelCuttingMode
        {
            get { return _LabelCuttingMode; }
            set { _LabelCuttingMode = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Boolean> Bool4
        {
            get { return _Bool4; }
            set { _Bool4 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int12
        {
            get { return _Int12; }
            set { _Int12 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int32> Int13
        {
            get { return _Int13; }
            set { _Int13 = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Object Clone()
        {
            return new MethodEntity()
                {
                    SortOrder = SortOrder,
                    CreatedAt = CreatedAt,
                    CreatedBy = CreatedBy,
                    Status = Status,
                    LastEditedAt = LastEditedAt,
                    LastEditedBy = LastEditedBy,
                    Version = Version,
                    MethodType = MethodType,
                    MethodName = MethodName,
                    MethodGroup = MethodGroup,
                    Comment = Comment,
                    PredefinedItems = PredefinedItems,
                    TaskIdCount = TaskIdCount,
                    TaskIdName1 = TaskIdName1,
                    TaskIdName2 = TaskIdName2,
                    TaskIdName3 = TaskIdName3,
                    TaskIdDefault1 = TaskIdDefault1,
                    TaskIdDefault2 = TaskIdDefault2,
                    TaskIdDefault3 = TaskIdDefault3,
                    TaskIdMode1 = TaskIdMode1,
                    TaskIdMode2 = TaskIdMode2,
                    TaskIdMode3 = TaskIdMode3,
                    ResultIdCount = ResultIdCount,
                    ResultIdName1 = ResultIdName1,
                    ResultIdName2 = ResultIdName2,
                    ResultIdName3 = ResultIdName3,
                    ResultIdDefault1 = ResultIdDefault1,
                    ResultIdDefault2 = ResultIdDefault2,
                    ResultIdDefault3 = ResultIdDefault3,
                    ResultIdMode1 = ResultIdMode1,
                    ResultIdMode2 = ResultIdMode2,
                    ResultIdMode3 = ResultIdMode3,
                    ToleranceProfileId = ToleranceProfileId,
                    InfoUnit = InfoUnit,
                    Locked = Locked,
                    LftStartup = LftStartup,
                    PreTareWeight = PreTareWeight,
                    PreTareWeightUnit = PreTareWeightUnit,
                    AutoZeroThreshold = AutoZeroThreshold,
                    AutoZeroThresholdUnit = AutoZeroThresholdUnit,
                    AutoTareThreshold = AutoTareThreshold,
                    AutoTareThresholdUnit = AutoTareThresholdUnit,
                    AutoProtocol = AutoProtocol,
                    AutoTaskLabel = AutoTaskLabel,
                    AutoExport = AutoExport,
                    AutoWeightTransfer = AutoWeightTransfer,
                    ProtocolConfiguration = ProtocolConfiguration,
                    TaskLabelTemplate = TaskLabelTemplate,
                    TaskLabelText = TaskLabelText,
                    TaskLabelBarcode = TaskLabelBarcode,
                    TaskLabelBarcodeDelimiter = TaskLabelBarcodeDelimiter,
                    Int1 = Int1,
                    Int2 = Int2,
                    Int3 = Int3,
                    Int4 = Int4,
                    Int5 = Int5,
                    Int6 = Int6,
                    Int7 = Int7,
                    Bool1 = Bool1,
                    Bool2 = Bool2,
                    Bool3 = Bool3,
                    String1 = String1,
                    String2 = String2,
                    String3 = String3,
                    Decimal1 = Decimal1,
                    Decimal2 = Decimal2,
                    Decimal3 = Decimal3,
                    ProtocolConfigurationTask = ProtocolConfigurationTask,
                    ProtocolConfigurationItem = ProtocolConfigurationItem,
                    AutoItemLabel = AutoItemLabel,
                    ItemLabelTemplate = ItemLabelTemplate,
                    ItemLabelText = ItemLabelText,
                    ItemLabelBarcode = ItemLabelBarcode,
                    ItemLabelBarcodeDelimiter = ItemLabelBarcodeDelimiter,
                    Int8 = Int8,
                    Int9 = Int9,
                    BarcodeScannerDataDestination = BarcodeScannerDataDestination,
                    PreTareWeightPrecision = PreTareWeightPrecision,
                    AutoZeroThresholdPrecision = AutoZeroThresholdPrecision,
                    AutoTareThresholdPrecision = AutoTareThresholdPrecision,
                    Int10 = Int10,
                    Int11 = Int11,
                    AntistaticStaticDetectMode = AntistaticStaticDetectMode,
                    AntistaticStaticDetectDisplayApprWeighingError = AntistaticStaticDetectDisplayApprWeighingError,
                    AntistaticStaticDetectDetectionThreshold = AntistaticStaticDetectDetectionThreshold,
                    AntistaticIonizerState = AntistaticIonizerState,
                    AntistaticIonizerDuration = AntistaticIonizerDuration,
                    ProtocolTitle = ProtocolTitle,
                    IsAutomaticTaskCompletionEnabled = IsAutomaticTaskCompletionEnabled,
                    IsSmartTracEnabled = IsSmartTracEnabled,
                    TaskLabelCount = TaskLabelCount,
                    ItemLabelCount = ItemLabelCount,
                    Bool5 = Bool5,
                    LabelCuttingMode = LabelCuttingMode,
                    Bool4 = Bool4,
                    Int12 = Int12,
                    Int13 = Int13
                };
        }

        /// <summary>
        /// Returns true if this is a new entity (not referencing data in the database).
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get { return !EntityId.HasValue; }
        }

        public MethodEntity()
        {
            CreatedAt = DateTime.UtcNow;
            MethodGroup = -1;
        }
    }
}
