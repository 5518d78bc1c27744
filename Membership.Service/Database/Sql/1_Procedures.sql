-- The SQL Server procedures SPService calls, in PL/pgSQL with the same names, parameters and results.

-- GetNewPrimaryIDSmall: the next primary key (at most 10 characters) of a table, from a counter per table.
CREATE TABLE IF NOT EXISTS "PrimaryIdSeq" ("TblName" varchar(50) PRIMARY KEY, "LastId" integer NOT NULL);

CREATE OR REPLACE PROCEDURE GetNewPrimaryIDSmall(tblName varchar, INOUT returnId varchar DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO "PrimaryIdSeq" AS s ("TblName", "LastId") VALUES (tblName, 1)
    ON CONFLICT ("TblName") DO UPDATE SET "LastId" = s."LastId" + 1
    RETURNING s."LastId"::varchar INTO returnId;
END $$;

-- GetNewNoAddSequence: the next number of the NoMast series @NoMastId, counted per location and section
-- when the series is location/section-wise (NoMast.BrPrefixType 1), with the series' prefix and suffix.
-- A missing series returns a NULL number (SPService reports "Number is Empty").
CREATE TABLE IF NOT EXISTS "NoMastSeq" ("NoMastId" varchar(50), "LocId" varchar(50), "SecId" varchar(50),
    "LastNo" integer NOT NULL, PRIMARY KEY ("NoMastId", "LocId", "SecId"));

CREATE OR REPLACE PROCEDURE GetNewNoAddSequence(NoMastId varchar, "date" timestamptz, NoLocId varchar, NoSecId varchar,
    PhID varchar, ShgDistrictID varchar, ShgTalukID varchar, AddSq varchar,
    INOUT mOutSFix varchar DEFAULT NULL, INOUT mOutPFix varchar DEFAULT NULL, INOUT mOutVcno integer DEFAULT NULL,
    INOUT mOutNo varchar DEFAULT NULL, INOUT mNoGenCode varchar DEFAULT NULL, INOUT mSQPosition integer DEFAULT NULL,
    INOUT mSQSaparator varchar DEFAULT NULL, INOUT mEnableAddSq integer DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    n "NoMast";
BEGIN
    SELECT * INTO n FROM "NoMast" m WHERE m."NoMastId" = GetNewNoAddSequence.NoMastId;
    mOutPFix := coalesce(n."Pfix", '');
    mOutSFix := coalesce(n."Sfix", '');
    mNoGenCode := '';
    mSQPosition := 0;
    mSQSaparator := '';
    mEnableAddSq := 0;
    IF n."NoMastId" IS NULL THEN
        RETURN;
    END IF;
    INSERT INTO "NoMastSeq" AS s ("NoMastId", "LocId", "SecId", "LastNo")
    VALUES (n."NoMastId",
            CASE WHEN n."BrPrefixType" = 1 THEN coalesce(NoLocId, '') ELSE '' END,
            CASE WHEN n."BrPrefixType" = 1 THEN coalesce(NoSecId, '') ELSE '' END, 1)
    ON CONFLICT ("NoMastId", "LocId", "SecId") DO UPDATE SET "LastNo" = s."LastNo" + 1
    RETURNING s."LastNo" INTO mOutVcno;
    mOutNo := mOutPFix || mOutVcno::varchar || mOutSFix;
END $$;

-- GetConfigValue: the numeric settings of a config group (UserConfigSub.ConfigMastId), the tenant's own row last;
-- the caller keeps column 2 of the last row.
CREATE OR REPLACE FUNCTION GetConfigValue(ConfigMastid varchar, LocId varchar, AcMastId varchar, AppUserID varchar,
    AcActId varchar, AcSuperID varchar, SecID varchar, rolemastid varchar, dt varchar, SDID varchar)
RETURNS TABLE ("ConfigMastId" varchar, "ConfigCode" varchar, "Value" numeric)
LANGUAGE sql AS $$
    SELECT u."ConfigMastId"::varchar, u."ConfigCode"::varchar, u."AnyValue"::numeric
    FROM "UserConfigSub" u
    WHERE u."ConfigMastId" = GetConfigValue.ConfigMastid AND u."AnyValue" ~ '^-?[0-9]+(\.[0-9]+)?$'
      AND (u."SDID" = GetConfigValue.SDID OR u."SDID" IS NULL OR u."SDID" = 'A')
    ORDER BY u."SDID" = GetConfigValue.SDID NULLS FIRST, u."ConfigSubID";
$$;
