namespace PRIRONOR.DaVinci.Database
{
    using System;
    using System.CodeDom.Compiler;

    public class UserEntity : ICloneable
    {
        /// <summary>
        /// The maximum length for the UserName property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public const Int32 UserName_Max_Length = 32;
        /// <summary>
        /// The maximum length for the FirstName property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public const Int32 FirstName_Max_Length = 32;
        /// <summary>
        /// The maximum length for the LastName property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public const Int32 LastName_Max_Length = 32;

        /// <summary>
        /// Internal private storage for the EntityId Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Int64? _EntityId;
        /// <summary>
        /// Internal private storage for the CreatedAt Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private DateTime _CreatedAt;
        /// <summary>
        /// Internal private storage for the UserName Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private String _UserName;
        /// <summary>
        /// Internal private storage for the FirstName Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private String _FirstName;
        /// <summary>
        /// Internal private storage for the LastName Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private String _LastName;
        /// <summary>
        /// Internal private storage for the IsActive Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Boolean _IsActive;
        /// <summary>
        /// Internal private storage for the Data1 Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Byte[] _Data1;
        /// <summary>
        /// Internal private storage for the Data2 Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Byte[] _Data2;
        /// <summary>
        /// Internal private storage for the Data3 Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Byte[] _Data3;
        /// <summary>
        /// Internal private storage for the Language Property.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        private Int32? _Language;

        /// <summary>
        /// The value for the EntityId field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int64? EntityId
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
        /// The value for the CreatedAt field in the database.
        /// </summary>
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

        /// <summary>
        /// The value for the UserName field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public String UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length > UserName_Max_Length)
                    {
                        throw new ArgumentException("Max length for UserName is 32");
                    }
                }
                this._UserName = value;
            }
        }

        /// <summary>
        /// The value for the FirstName field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public String FirstName
        {
            get
            {
                return this._FirstName;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length > FirstName_Max_Length)
                    {
                        throw new ArgumentException("Max length for FirstName is 32");
                    }
                }
                this._FirstName = value;
            }
        }

        /// <summary>
        /// The value for the LastName field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public String LastName
        {
            get
            {
                return this._LastName;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length > LastName_Max_Length)
                    {
                        throw new ArgumentException("Max length for LastName is 32");
                    }
                }
                this._LastName = value;
            }
        }

        /// <summary>
        /// The value for the IsActive field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Boolean IsActive
        {
            get
            {
                return this._IsActive;
            }
            set
            {
                this._IsActive = value;
            }
        }

        /// <summary>
        /// The value for the Data1 field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Byte[] Data1
        {
            get
            {
                return this._Data1;
            }
            set
            {
                this._Data1 = value;
            }
        }

        /// <summary>
        /// The value for the Data2 field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Byte[] Data2
        {
            get
            {
                return this._Data2;
            }
            set
            {
                this._Data2 = value;
            }
        }

        /// <summary>
        /// The value for the Data3 field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Byte[] Data3
        {
            get
            {
                return this._Data3;
            }
            set
            {
                this._Data3 = value;
            }
        }

        /// <summary>
        /// The value for the Language field in the database.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public Int32? Language
        {
            get
            {
                return this._Language;
            }
            set
            {
                this._Language = value;
            }
        }

        /// <summary>
        /// Clone the current object.
        /// </summary>
        [GeneratedCode("SQLCodeGenerator","4.1.177.4")]
        public object Clone()
        {
            return new UserEntity
            {
                CreatedAt = this.CreatedAt,
                UserName = this.UserName,
                FirstName = this.FirstName,
                LastName = this.LastName,
                IsActive = this.IsActive,
                Data1 = this.Data1,
                Data2 = this.Data2,
                Data3 = this.Data3,
                Language = this.Language
            };
        }

        /// <summary>
        /// Checks if the object is new (i.e. EntityId has no value).
        /// </summary>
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
