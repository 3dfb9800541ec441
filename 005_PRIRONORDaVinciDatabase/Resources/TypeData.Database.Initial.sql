-- Type data database: key / value type data of the analyzer.

CREATE TABLE "TypeDataEntity" (
	"EntityId" INTEGER PRIMARY KEY,
	"Key" TEXT,
	"Value" TEXT,
	"CreatedAt" DATETIME
);

INSERT INTO "VersionInfo" ("VersionedObject", "MajorVersion", "MinorVersion", "BuildNumber", "Revision") VALUES ('DaVinci.TypeData', 0, 3, 0, 0);
