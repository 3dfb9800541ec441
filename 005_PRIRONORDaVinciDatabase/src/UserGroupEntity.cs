using System;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Database
{
    public class UserGroupEntity : System.ICloneable
    {

        #region References
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string UserId_Reference = "UserEntity.EntityId";
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const string GroupId_Reference = "GroupEntity.EntityId";
        #endregion


        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<long> _EntityId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _UserId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _GroupId;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _CreatedAt;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<long> EntityId
        {
            get { return _EntityId; }
            internal set { _EntityId = value; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long UserId
        {
            get { return _UserId; }
            set { _UserId = value;}
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long GroupId
        {
            get { return _GroupId; }
            set { _GroupId = value;}
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime CreatedAt
        {
            get { return _CreatedAt; }
            set { _CreatedAt = value;}
        }


        #region clone
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new UserGroupEntity()
            {
								UserId = this.UserId,								GroupId = this.GroupId,								CreatedAt = this.CreatedAt			};
        }
        #endregion

        #region utility methods
        /// <summary>
        ///  Returns true if business object has a null EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return this.EntityId == null; } }

        #endregion
			
    }

}
