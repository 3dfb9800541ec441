namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.CodeDom.Compiler;

    public class TypeDataEntity : ICloneable
    {
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public const int Key_Max_Length = 32;
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public const int Value_Max_Length = 256;

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private long? _EntityId;
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private String _Key;
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private String _Value;
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private DateTime _CreatedAt;
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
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
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public String Key
        {
            get
            {
                return this._Key;
            }
            set
            {
                if (value != null && value.Length > Key_Max_Length)
                {
                    throw new ArgumentException("Max length for Key is 32");
                }
                this._Key = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public String Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                if (value != null && value.Length > Value_Max_Length)
                {
                    throw new ArgumentException("Max length for Value is 256");
                }
                this._Value = value;
            }
        }
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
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

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public object Clone()
        {
            return new TypeDataEntity
            {
                Key = this.Key,
                Value = this.Value,
                CreatedAt = this.CreatedAt
            };
        }

        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !this.EntityId.HasValue;
            }
        }
	}
}
