using System;
using PRIRONOR.Spectra.Database;
using System.Data.Common;

namespace PRIRONOR.DaVinci.Database
{
    public class RoutineTestHistory : ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Name_Max_Length = 32;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Abbreviation_Max_Length = 4;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int UserName_Max_Length = 128;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Abbreviation2_Max_Length = 15;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<long> _EntityId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _OriginalId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _OriginalRevision;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _CreatedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _TestType;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Name;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Abbreviation;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Trigger;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _StartDate;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _EndDate;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _UserName;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Result;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<bool> _InLevel;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<decimal> _Temperature;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<decimal> _StandardDeviation;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool _InstructionConfirmed;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool _ErrorInstructionConfirmed;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Guid> _ExternalId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Guid> _ModificationId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<int> _DeviationResult;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<bool> _InLevelResult;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<int> _Automation;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Abbreviation2;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<long> EntityId
        {
            get { return _EntityId; }
            internal set { _EntityId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long OriginalId
        {
            get { return _OriginalId; }
            set { _OriginalId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long OriginalRevision
        {
            get { return _OriginalRevision; }
            set { _OriginalRevision = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set { _CreatedAt = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int TestType
        {
            get { return _TestType; }
            set { _TestType = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Name
        {
            get { return _Name; }
            set 
            {
                if (value != null && value.Length > RoutineTestHistory.Name_Max_Length)
                {
                    throw new ArgumentException("Max length for Name is 32");
                }
                _Name = value; 
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Abbreviation
        {
            get { return _Abbreviation; }
            set 
            {
                if (value != null && value.Length > RoutineTestHistory.Abbreviation_Max_Length)
                {
                    throw new ArgumentException("Max length for Abbreviation is 4");
                }
                _Abbreviation = value; 
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Trigger
        {
            get { return _Trigger; }
            set { _Trigger = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string UserName
        {
            get { return _UserName; }
            set 
            {
                if (value != null && value.Length > RoutineTestHistory.UserName_Max_Length)
                {
                    throw new ArgumentException("Max length for UserName is 128");
                }
                _UserName = value; 
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<bool> InLevel
        {
            get { return _InLevel; }
            set { _InLevel = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<decimal> Temperature
        {
            get { return _Temperature; }
            set { _Temperature = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<decimal> StandardDeviation
        {
            get { return _StandardDeviation; }
            set { _StandardDeviation = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool InstructionConfirmed
        {
            get { return _InstructionConfirmed; }
            set { _InstructionConfirmed = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool ErrorInstructionConfirmed
        {
            get { return _ErrorInstructionConfirmed; }
            set { _ErrorInstructionConfirmed = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Guid> ExternalId
        {
            get { return _ExternalId; }
            set { _ExternalId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Guid> ModificationId
        {
            get { return _ModificationId; }
            set { _ModificationId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<int> DeviationResult
        {
            get { return _DeviationResult; }
            set { _DeviationResult = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<bool> InLevelResult
        {
            get { return _InLevelResult; }
            set { _InLevelResult = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<int> Automation
        {
            get { return _Automation; }
            set { _Automation = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Abbreviation2
        {
            get { return _Abbreviation2; }
            set 
            {
                if (value != null && value.Length > RoutineTestHistory.Abbreviation2_Max_Length)
                {
                    throw new ArgumentException("Max length for Abbreviation2 is 15");
                }
                _Abbreviation2 = value; 
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new RoutineTestHistory()
            {
                OriginalId = this.OriginalId,
                OriginalRevision = this.OriginalRevision,
                CreatedAt = this.CreatedAt,
                TestType = this.TestType,
                Name = this.Name,
                Abbreviation = this.Abbreviation,
                Trigger = this.Trigger,
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                UserName = this.UserName,
                Result = this.Result,
                InLevel = this.InLevel,
                Temperature = this.Temperature,
                StandardDeviation = this.StandardDeviation,
                InstructionConfirmed = this.InstructionConfirmed,
                ErrorInstructionConfirmed = this.ErrorInstructionConfirmed,
                ExternalId = this.ExternalId,
                ModificationId = this.ModificationId,
                DeviationResult = this.DeviationResult,
                InLevelResult = this.InLevelResult,
                Automation = this.Automation,
                Abbreviation2 = this.Abbreviation2,
            };
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get { return EntityId.HasValue == false; }
        }

        public RoutineTestHistory()
        {
            this.CreatedAt = DateTime.UtcNow;
        }
    }
}
