using System;

namespace PRIRONOR.DaVinci.Database
{ 
    /// <summary>
    /// Represents a row in the dbo.CombinedTestWeightTestWeightEntity table.
    /// </summary>
    public class CombinedTestWeightTestWeightEntity : ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string CombinedTestWeightId_Reference = "CombinedTestWeightEntity.EntityId";

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string TestWeightId_Reference = "TestWeightEntity.EntityId";

        /// <summary>
        /// This is the primary key for dbo.CombinedTestWeightTestWeightEntity.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long? _EntityId;

        /// <summary>
        /// Foreign key dbo.CombinedTestWeightEntity.EntityId
        /// Primary Key: EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _CombinedTestWeightId;

        /// <summary>
        /// Foreign key dbo.TestWeightEntity.EntityId
        /// Primary Key: EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _TestWeightId;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId
        {
            get
            {
                return 	_EntityId;
            }
            internal set
            {
                _EntityId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long CombinedTestWeightId
        {
            get
            {
                return 	_CombinedTestWeightId;
            }
            set
            {
                _CombinedTestWeightId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long TestWeightId
        {
            get
            {
                return 	_TestWeightId;
            }
            set
            {
                _TestWeightId = value;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt
        {
            get
            {
                return 	_CreatedAt;
            }
            set
            {
                _CreatedAt = value;
            }
        }

        #region ICloneable Members

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            // Create and return a copy of this object.
            return new CombinedTestWeightTestWeightEntity()
            {
                CombinedTestWeightId = this.CombinedTestWeightId,
                TestWeightId = this.TestWeightId,
                CreatedAt = this.CreatedAt,
            };
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !(EntityId.HasValue);
            }
        }

        #endregion
    }
}
