using System;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Database
{
    public partial class AuditTrailHistory : ICloneable
    {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int UserName_Max_Length = 128;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int Action_Max_Length = 128;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int ObjectName_Max_Length = 128;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const int ObjectKey_Max_Length = 128;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private long? _EntityId;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _UserName;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _Timestamp;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _Action;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private int _ActionType;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _ObjectName;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private string _ObjectKey;
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        /// <summary>
        /// ID
        /// </summary>
        public long? EntityId { get { return _EntityId; } internal set { _EntityId = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt { get { return _CreatedAt; } set { _CreatedAt = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string UserName { get { return _UserName; } set { if (value != null && value.Length > 128) { throw new ArgumentException("Max length for UserName is 128"); } _UserName = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime Timestamp { get { return _Timestamp; } set { _Timestamp = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string Action { get { return _Action; } set { if (value != null && value.Length > 128) { throw new ArgumentException("Max length for Action is 128"); } _Action = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public int ActionType { get { return _ActionType; } set { _ActionType = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string ObjectName { get { return _ObjectName; } set { if (value != null && value.Length > 128) { throw new ArgumentException("Max length for ObjectName is 128"); } _ObjectName = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public string ObjectKey { get { return _ObjectKey; } set { if (value != null && value.Length > 128) { throw new ArgumentException("Max length for ObjectKey is 128"); } _ObjectKey = value; } }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new AuditTrailHistory
            {
                CreatedAt = CreatedAt,
                UserName = UserName,
                Timestamp = Timestamp,
                Action = Action,
                ActionType = ActionType,
                ObjectName = ObjectName,
                ObjectKey = ObjectKey,
            };
        }
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew { get { return !EntityId.HasValue; } }
    }

}
