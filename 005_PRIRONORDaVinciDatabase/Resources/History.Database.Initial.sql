-- History database: adjustment, test, test weight, audit trail, service and software history.
-- Creates the current schema; the release steps (History.Rel.*.sql) then only raise the version.

CREATE TABLE "AdjustmentHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"TestWeightId" INTEGER,
	"CreatedAt" DATETIME,
	"AdjustmentType" INT,
	"Trigger" INT,
	"StartDate" DATETIME,
	"EndDate" DATETIME,
	"UserName" TEXT,
	"Result" INT,
	"Timestamp" DATETIME,
	"InLevel" BIT,
	"Temperature" DECIMAL,
	"WarnLimit" DECIMAL,
	"WarnLimitUnit" INT,
	"ErrorLimit" DECIMAL,
	"ErrorLimitUnit" INT,
	"AdjustedValue" DECIMAL,
	"AdjustedValueUnit" INT,
	"AsFoundResult" INT,
	"AsFoundDeviation" DECIMAL,
	"AsFoundDeviationUnit" INT,
	"AsLeftResult" INT,
	"AsLeftDeviation" DECIMAL,
	"AsLeftDeviationUnit" INT,
	"Method" INT,
	"ReferenceWeight" DECIMAL,
	"ReferenceWeightUnit" INT,
	"Temperature2" DECIMAL,
	"BridgeUptime" INT,
	"WeighingMode" INT,
	"EnvironmentMode" INT,
	"ValueReleaseMode" INT,
	"ZeroDriftCompensation" BIT,
	"Result2" INT,
	"ExternalId" GUID
);

CREATE TABLE "AuditTrailHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"CreatedAt" DATETIME,
	"UserName" TEXT,
	"Timestamp" DATETIME,
	"Action" TEXT,
	"ActionType" INT,
	"ObjectName" TEXT,
	"ObjectKey" TEXT
);

CREATE TABLE "AuditTrailParameterHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"AuditTrailId" INTEGER,
	"CreatedAt" DATETIME,
	"Name" TEXT,
	"OldValue" TEXT,
	"NewValue" TEXT
);

CREATE TABLE "CombinedTestWeightTestWeightHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"CombinedTestWeightId" INTEGER,
	"TestWeightId" INTEGER,
	"CreatedAt" DATETIME
);

CREATE TABLE "RoutineTestHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"OriginalId" INTEGER,
	"OriginalRevision" INTEGER,
	"CreatedAt" DATETIME,
	"TestType" INT,
	"Name" TEXT,
	"Abbreviation" TEXT,
	"Trigger" INT,
	"StartDate" DATETIME,
	"EndDate" DATETIME,
	"UserName" TEXT,
	"Result" INT,
	"InLevel" BIT,
	"Temperature" DECIMAL,
	"StandardDeviation" DECIMAL,
	"InstructionConfirmed" BIT,
	"ErrorInstructionConfirmed" BIT,
	"ExternalId" GUID,
	"ModificationId" GUID,
	"DeviationResult" INT,
	"InLevelResult" BIT,
	"Automation" INT,
	"Abbreviation2" TEXT
);

CREATE TABLE "RoutineTestStepHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"OriginalId" INTEGER,
	"RoutineTestId" INTEGER,
	"TestWeightId" INTEGER,
	"CreatedAt" DATETIME,
	"StepType" INT,
	"WarnLimit" DECIMAL,
	"WarnLimitUnit" INT,
	"ErrorLimit" DECIMAL,
	"ErrorLimitUnit" INT,
	"ResultId" TEXT,
	"Result" INT,
	"ResultTimestamp" DATETIME,
	"LegalForTrade" INT,
	"InLevel" BIT,
	"BelowMinWeigh" BIT,
	"StableWeight" BIT,
	"GrossWeight" DECIMAL,
	"GrossWeightPrecision" INT,
	"NetWeight" DECIMAL,
	"NetWeightPrecision" INT,
	"WeightUnit" INT,
	"WeightDeviation" DECIMAL,
	"TareName" TEXT,
	"MinTareWeight" DECIMAL,
	"MinTareUnit" INT,
	"TareWeight" DECIMAL,
	"TareWeightPrecision" INT,
	"TareUnit" INT,
	"DeviationResult" INT,
	"InLevelResult" BIT,
	"WarnLimitPrecision" INT,
	"ErrorLimitPrecision" INT,
	"MinTareWeightPrecision" INT
);

CREATE TABLE "ServiceHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"CreatedAt" DATETIME,
	"LastServiceDate" DATETIME,
	"NextServiceDate" DATETIME,
	"UserName" TEXT
);

CREATE TABLE "SoftwareHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"CreatedAt" DATETIME,
	"Name" TEXT,
	"Number" TEXT,
	"Version" TEXT,
	"UserName" TEXT,
	"Mode" INT,
	"HardwareId" TEXT
);

CREATE TABLE "TestWeightHistory" (
	"EntityId" INTEGER PRIMARY KEY,
	"OriginalId" INTEGER,
	"OriginalRevision" INTEGER,
	"CreatedAt" DATETIME,
	"Name" TEXT,
	"WeightClass" INT,
	"NominalWeight" DECIMAL,
	"NominalWeightUnit" INT,
	"ActualWeight" DECIMAL,
	"ActualWeightUnit" INT,
	"WeightId" TEXT,
	"WeightSetId" TEXT,
	"CertificateId" TEXT,
	"CertificateDate" DATETIME,
	"NextCalibrationDate" DATETIME,
	"ExternalId" GUID,
	"ModificationId" GUID,
	"NominalWeightPrecision" INT,
	"ActualWeightPrecision" INT,
	"DosingHeadId" TEXT,
	"DosingHeadType" TEXT,
	"IsCombinedWeight" BIT
);

INSERT INTO "VersionInfo" ("VersionedObject", "MajorVersion", "MinorVersion", "BuildNumber", "Revision") VALUES ('DaVinci.History', 0, 3, 0, 0);
