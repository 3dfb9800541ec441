using System;

namespace PRIRONOR.DaVinci.Database
{
    public class CombinedTestWeightEntity : System.ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Name_Max_Length = 32;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<long> _EntityId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _SortOrder;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _CreatedAt;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Name;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _WeightClass;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Revision;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<System.Guid> _ExternalId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<System.Guid> _ModificationId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<long> EntityId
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

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime CreatedAt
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

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                if (value != null && value.Length > Name_Max_Length)
                {
                    throw new System.ArgumentException("Max length for Name is 32");
                }
                this._Name = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int WeightClass
        {
            get
            {
                return this._WeightClass;
            }
            set
            {
                this._WeightClass = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Revision
        {
            get
            {
                return this._Revision;
            }
            set
            {
                this._Revision = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<System.Guid> ExternalId
        {
            get
            {
                return this._ExternalId;
            }
            set
            {
                this._ExternalId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<System.Guid> ModificationId
        {
            get
            {
                return this._ModificationId;
            }
            set
            {
                this._ModificationId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new CombinedTestWeightEntity()
            {
                SortOrder = this.SortOrder,
                CreatedAt = this.CreatedAt,
                Name = this.Name,
                WeightClass = this.WeightClass,
                Revision = this.Revision,
                ExternalId = this.ExternalId,
                ModificationId = this.ModificationId
            };
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !this.EntityId.HasValue;
            }
        }

        public CombinedTestWeightEntity()
        {
            this.ExternalId = Guid.NewGuid();
            this.ModificationId = Guid.NewGuid();
        }
    }
}
