using System;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Row of the "HistorySettingsEntity" table.
    /// </summary>
    public class HistorySettingsEntity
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
    }
}
