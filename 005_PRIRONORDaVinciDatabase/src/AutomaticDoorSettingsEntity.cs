/*
 * Holds one row of automatic door settings as plain mutable values: each private field sits behind
 * a property with a public getter and setter. The exception is EntityId, whose setter is internal,
 * so only code in this assembly can assign the row's identity. IsNew is derived from EntityId, and
 * a null id means the row has no identity yet. Clone copies every value except EntityId, so a copy
 * always reports IsNew as true, whatever the source held.
 */
namespace PRIRONOR.DaVinci.Database
{
    public class AutomaticDoorSettingsEntity : global::System.ICloneable
    {
        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string UserId_Reference = "UserEntity.EntityId";

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Nullable<global::System.Int64> _EntityId;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Nullable<global::System.Int64> _UserId;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int64 _SortOrder;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.DateTime _CreatedAt;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _SettingsType;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Nullable<global::System.Int32> _InnerDoorAutomationAperture;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DoorMode;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DoorAutomationAperture;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DoorKeyLeftAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DoorKeyRightAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DoorKeySmartViewAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _SmartSensLeftAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _SmartSensRightAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _DevicesAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private global::System.Int32 _TareZeroResultAction;

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Nullable<global::System.Int64> EntityId
        {
            get { return this._EntityId; }
            // Internal, so code outside this assembly can read the id but cannot set it. This
            // stops callers from flipping IsNew by hand.
            internal set { this._EntityId = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Nullable<global::System.Int64> UserId
        {
            get { return this._UserId; }
            // Stores the value unchanged. Setting null unlinks the user, and no check is made that
            // the id refers to an existing user.
            set { this._UserId = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int64 SortOrder
        {
            get { return this._SortOrder; }
            set { this._SortOrder = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.DateTime CreatedAt
        {
            get { return this._CreatedAt; }
            // Stored as given, so the DateTimeKind (local, UTC or unspecified) of the caller's
            // value is kept unchanged.
            set { this._CreatedAt = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 SettingsType
        {
            get { return this._SettingsType; }
            set { this._SettingsType = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Nullable<global::System.Int32> InnerDoorAutomationAperture
        {
            get { return this._InnerDoorAutomationAperture; }
            set { this._InnerDoorAutomationAperture = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DoorMode
        {
            get { return this._DoorMode; }
            set { this._DoorMode = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DoorAutomationAperture
        {
            get { return this._DoorAutomationAperture; }
            set { this._DoorAutomationAperture = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DoorKeyLeftAction
        {
            get { return this._DoorKeyLeftAction; }
            set { this._DoorKeyLeftAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DoorKeyRightAction
        {
            get { return this._DoorKeyRightAction; }
            set { this._DoorKeyRightAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DoorKeySmartViewAction
        {
            get { return this._DoorKeySmartViewAction; }
            set { this._DoorKeySmartViewAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 SmartSensLeftAction
        {
            get { return this._SmartSensLeftAction; }
            set { this._SmartSensLeftAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 SmartSensRightAction
        {
            get { return this._SmartSensRightAction; }
            set { this._SmartSensRightAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 DevicesAction
        {
            get { return this._DevicesAction; }
            set { this._DevicesAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public global::System.Int32 TareZeroResultAction
        {
            get { return this._TareZeroResultAction; }
            set { this._TareZeroResultAction = value; }
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            return new global::PRIRONOR.DaVinci.Database.AutomaticDoorSettingsEntity()
            {
                // EntityId is left out of the initializer, so the copy's id stays null even when
                // the source has one. For example, cloning a row with EntityId 42 yields a copy
                // with EntityId null and IsNew true.
                UserId = this.UserId,
                SortOrder = this.SortOrder,
                CreatedAt = this.CreatedAt,
                SettingsType = this.SettingsType,
                InnerDoorAutomationAperture = this.InnerDoorAutomationAperture,
                DoorMode = this.DoorMode,
                DoorAutomationAperture = this.DoorAutomationAperture,
                DoorKeyLeftAction = this.DoorKeyLeftAction,
                DoorKeyRightAction = this.DoorKeyRightAction,
                DoorKeySmartViewAction = this.DoorKeySmartViewAction,
                SmartSensLeftAction = this.SmartSensLeftAction,
                SmartSensRightAction = this.SmartSensRightAction,
                DevicesAction = this.DevicesAction,
                TareZeroResultAction = this.TareZeroResultAction
            };
        }

        [global::System.CodeDom.Compiler.GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            // Worked cases: EntityId null gives true, and EntityId 7 gives false. An id of 0 still
            // counts as having a value, so IsNew is false there too.
            get { return !this.EntityId.HasValue; }
        }
    }
}
