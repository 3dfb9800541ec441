-- Spectra base schema: the version of every versioned object stored in the database.
CREATE TABLE "VersionInfo" (
	"VersionedObject" VARCHAR(255) NOT NULL PRIMARY KEY,
	"MajorVersion" INTEGER NOT NULL,
	"MinorVersion" INTEGER NOT NULL,
	"BuildNumber" INTEGER NOT NULL,
	"Revision" INTEGER NOT NULL
);
