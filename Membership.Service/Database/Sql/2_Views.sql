-- The views the services read as keyless entities (ToView in AcsampleDbContext).
DROP VIEW IF EXISTS "PartyAll", "MemberShipView", "Village", "Taluk", "District", "State", "Country";

-- Places: placemast rows of type 1 country, 2 state, 3 district, 4 taluk, 5 village.
CREATE VIEW "Country" AS
SELECT p."PlaceMastId" AS countryid, p."PlaceName"
FROM "placemast" p WHERE p.type = 1 AND coalesce(p."R", 0) = 0;

CREATE VIEW "State" AS
SELECT p."PlaceMastId" AS "StateId", p."PlaceName", p."PlaceParentId", p."R"
FROM "placemast" p WHERE p.type = 2;

CREATE VIEW "District" AS
SELECT p."PlaceMastId" AS "DistrictId", p."PlaceName", p."PlaceParentId"
FROM "placemast" p WHERE p.type = 3 AND coalesce(p."R", 0) = 0;

CREATE VIEW "Taluk" AS
SELECT p."PlaceMastId" AS talukid, p."PlaceName", p."PlaceParentId"
FROM "placemast" p WHERE p.type = 4 AND coalesce(p."R", 0) = 0;

CREATE VIEW "Village" AS
SELECT v."PlaceMastId" AS "villageId", v."PlaceName", t."PlaceMastId" AS talukid, t."PlaceName" AS "Talukname",
       d."PlaceMastId" AS "DistrictId", d."PlaceName" AS "DistrictName", s."PlaceMastId" AS "StateId",
       s."PlaceName" AS "StateName", c."PlaceMastId" AS countryid, c."PlaceName" AS "CountryName", v."R"
FROM "placemast" v
LEFT JOIN "placemast" t ON t."PlaceMastId" = v."PlaceParentId"
LEFT JOIN "placemast" d ON d."PlaceMastId" = t."PlaceParentId"
LEFT JOIN "placemast" s ON s."PlaceMastId" = d."PlaceParentId"
LEFT JOIN "placemast" c ON c."PlaceMastId" = s."PlaceParentId"
WHERE v.type = 5;

-- A party with its Aadhaar number, place names (from its village) and area (valaya, AllMast #AREA).
CREATE VIEW "PartyAll" AS
SELECT p."PartyMastId", p."Name", p."MobileNo", p."Email", p."Add1", p."Add2", e."AadharIdNo",
       v."Talukname", v."DistrictName", v."StateName", p."AreaId", a."Name" AS "AreaName", a."RefNo" AS "AreaCode", p."R"
FROM "PartyMast" p
LEFT JOIN "PartyExtra" e ON e."PartyMastId" = p."PartyMastId"
LEFT JOIN "Village" v ON v."villageId" = p."VillageId"
LEFT JOIN "AllMast" a ON a."AllMastId" = p."AreaId";

-- A member's account (AcMast with a party) with its plan settings, its plan head's prefix and its latest bill period.
CREATE VIEW "MemberShipView" AS
SELECT a."AcMastId", a."AcParentId", a."PartyMastId", a."MobileNo", a.name AS "Name", a."AcOpenDt", a."Accountk",
       a."Account", a."Pfix", a."Vcno" AS "VcNo", s."PfixType", coalesce(s."PlanPriority", 0)::smallint AS "PlanPriority",
       h."Pfix" AS "MemHdPfix", a."CDT" AS "Cdt", b."AmcStartDt", b."AmcEndDt", b."TradeCode"
FROM "AcMast" a
LEFT JOIN "AcMast" h ON h."AcMastId" = a."AcParentId"
LEFT JOIN LATERAL (SELECT m."PfixType", m."PlanPriority" FROM "MemShipAcNoSetting" m
                   WHERE m."ITMastId" = a."DesignationId" AND m."ActionCode" = 1
                   ORDER BY m."sdid" = a."SDID" DESC NULLS LAST LIMIT 1) s ON true
LEFT JOIN LATERAL (SELECT i."AmcStartDt", i."AmcEndDt", i."TradeCode" FROM "BillMast" bm
                   JOIN "ItRef_F" i ON i."BillMastId" = bm."BillMastId"
                   WHERE bm."AcSubId" = a."AcMastId" AND coalesce(bm."R", 0) = 0
                   ORDER BY i."AmcEndDt" DESC NULLS LAST LIMIT 1) b ON true
WHERE a."PartyMastId" IS NOT NULL AND coalesce(a."R", 0) = 0;
