using System;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Row of the "SystemSettingsEntity" table.
    /// </summary>
    public class SystemSettingsEntity : ICloneable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long? EntityId { get; internal set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Key { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Value { get; set; }

        /// <summary>
        ///  Returns true if business object has a null EntityId
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return this.EntityId == null; } }

        /// <summary>
        /// Copy without EntityId, so saving it adds a new record.
        /// </summary>
        public object Clone()
        {
            return new SystemSettingsEntity() { CreatedAt = CreatedAt, Key = Key, Value = Value };
        }
    }
}
