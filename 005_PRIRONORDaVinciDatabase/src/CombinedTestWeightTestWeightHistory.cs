namespace PRIRONOR.DaVinci.Database {
    using System;
    using System.CodeDom.Compiler;

    /// <summary>
    /// A model representing one row of the table: CombinedTestWeightTestWeightHistory.
    /// Original Table Definition: CREATE TABLE "CombinedTestWeightTestWeightHistory" (
    /// "EntityId"	INT,
    /// "CombinedTestWeightId"	INT,
    /// "TestWeightId"	INT,
    /// "CreatedAt"	TEXT NOT NULL,
    /// PRIMARY KEY("EntityId"),
    /// FOREIGN KEY("CombinedTestWeightId") REFERENCES "TestWeightHistory"("EntityId"),
    /// FOREIGN KEY("TestWeightId") REFERENCES "TestWeightHistory"("EntityId")
    /// )
    /// </summary>
    [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
    public class CombinedTestWeightTestWeightHistory : ICloneable {
        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string CombinedTestWeightId_Reference = "TestWeightHistory.EntityId";

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public const string TestWeightId_Reference = "TestWeightHistory.EntityId";

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Nullable<Int64> _EntityId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _CombinedTestWeightId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private Int64 _TestWeightId;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        private DateTime _CreatedAt;

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Nullable<Int64> EntityId {
            get {
                return _EntityId;
            }

            internal set {
                _EntityId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int64 CombinedTestWeightId {
            get {
                return _CombinedTestWeightId;
            }

            set {
                _CombinedTestWeightId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Int64 TestWeightId {
            get {
                return _TestWeightId;
            }

            set {
                _TestWeightId = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public DateTime CreatedAt {
            get {
                return _CreatedAt;
            }

            set {
                _CreatedAt = value;
            }
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public Object Clone() {
            return new CombinedTestWeightTestWeightHistory {
                CombinedTestWeightId = CombinedTestWeightId,
                TestWeightId = TestWeightId,
                CreatedAt = CreatedAt
            };
        }

        [GeneratedCode("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew {
            get {
                return !EntityId.HasValue;
            }
        }
    }
}
