using System;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.DataAccess;


namespace PRIRONOR.DaVinci.Database
{
	/// <summary>
	/// Entity object for table AuditTrailParameterHistory.
	/// </summary>
	public class AuditTrailParameterHistory : ICloneable
	{
        #region Private DatabaseInfo Attributes
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public const string AuditTrailId_Reference = "AuditTrailHistory.EntityId";
                
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public const int Name_Max_Length = 128;
                
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public const int OldValue_Max_Length = 128;
                
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public const int NewValue_Max_Length = 128;
                
        #endregion
        #region Private Attributes
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long? _EntityId;
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long _AuditTrailId;
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _Name;
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _OldValue;
        
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _NewValue;
        #endregion

        #region Constructor

        public AuditTrailParameterHistory()
        {
            CreatedAt = DateTime.UtcNow;
        }

        #endregion

        #region Public Properties

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public long? EntityId 
		{
			get { return _EntityId; }
			internal set { _EntityId=value; }
		}
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public long AuditTrailId 
		{
			get { return _AuditTrailId; }
			set { _AuditTrailId=value; }
		}

		[GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public DateTime CreatedAt 
		{
			get { return _CreatedAt; }
			set { _CreatedAt=value; }
		}
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public string Name 
		{
			get { return _Name; }
			set
            {
                if (value != null && value.Length > 128) throw new ArgumentException("Max length for Name is 128");
				_Name=value;
            }
		}
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public string OldValue 
		{
			get { return _OldValue; }
			set
            {
                if (value != null && value.Length > 128) throw new ArgumentException("Max length for OldValue is 128");
				_OldValue=value;
            }
		}
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
            public string NewValue 
		{
			get { return _NewValue; }
			set
            {
                if (value != null && value.Length > 128) throw new ArgumentException("Max length for NewValue is 128");
				_NewValue=value;
            }
		}
		
		#endregion

        #region ICloneable Members

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public object Clone()
        {
            return new AuditTrailParameterHistory()
            {
				AuditTrailId = this.AuditTrailId,
				CreatedAt = this.CreatedAt,
				Name = this.Name,
				OldValue = this.OldValue,
				NewValue = this.NewValue,
            };
        }

        #endregion

        #region IsNew functions

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
		public bool IsNew {
			get
			{
				return !this.EntityId.HasValue;
			}
		}

		#endregion
    }
}
