using System;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Row of the "GroupPermissionEntity" table.
    /// </summary>
    public class GroupPermissionEntity
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId { get; internal set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long GroupId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long PermissionId { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt { get; set; }

        /// <summary>
        ///  Returns true if business object has a null EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return this.EntityId == null; } }
    }
}
