-- Master rows the services need, for tenant sdid "1". Rows already present are left as they are.

-- Places (placemast type 1 country .. 5 village), with the ids the client starts from.
INSERT INTO "placemast" ("PlaceMastId", "PlaceParentId", "PlaceName", type, "R", "T", "SdId") VALUES
 ('#PLACEC1', NULL, 'India', 1, 0, 0, '1'),
 ('#PLACES15', '#PLACEC1', 'Karnataka', 2, 0, 0, '1'),
 ('#PLACES16', '#PLACEC1', 'Kerala', 2, 0, 0, '1'),
 ('#PLACED219', '#PLACES15', 'Udupi', 3, 0, 0, '1'),
 ('#PLACED220', '#PLACES15', 'Dakshina Kannada', 3, 0, 0, '1'),
 ('#PLACET3162', '#PLACED219', 'Udupi', 4, 0, 0, '1'),
 ('#PLACET3163', '#PLACED219', 'Kundapura', 4, 0, 0, '1'),
 ('#PLACET3170', '#PLACED220', 'Mangaluru', 4, 0, 0, '1'),
 ('#PLACEV1', '#PLACET3162', 'Manipal', 5, 0, 0, '1'),
 ('#PLACEV2', '#PLACET3162', 'Malpe', 5, 0, 0, '1'),
 ('#PLACEV3', '#PLACET3163', 'Koteshwara', 5, 0, 0, '1'),
 ('#PLACEV4', '#PLACET3170', 'Surathkal', 5, 0, 0, '1')
ON CONFLICT DO NOTHING;

INSERT INTO "PinMast" ("PinMastID", "DistrictID", "Post", "PinCode") VALUES
 ('#PIN1', '#PLACED219', 'Manipal', '576104'),
 ('#PIN2', '#PLACED219', 'Udupi', '576101'),
 ('#PIN3', '#PLACED219', 'Kundapura', '576201'),
 ('#PIN4', '#PLACED220', 'Surathkal', '575014')
ON CONFLICT DO NOTHING;

INSERT INTO "AreaMast" ("AreaMastId", "DistrictId", "TalukId", "Name", "CodeNo", "R") VALUES
 ('#AM1', '#PLACED219', '#PLACET3162', 'Udupi Valaya', 'UDP', 0),
 ('#AM2', '#PLACED219', '#PLACET3163', 'Kundapura Valaya', 'KDP', 0)
ON CONFLICT DO NOTHING;

-- Codes: genders, relations, payment modes (C cash, L online).
INSERT INTO "PLCodeMast" ("PLCodeMastId", "PLEntityId", type, "StrCode", "PLCodeName", "R") VALUES
 ('#SEXM', '#SEX', 2, 'M', 'Male', 0),
 ('#SEXF', '#SEX', 2, 'F', 'Female', 0),
 ('#SEXO', '#SEX', 2, 'O', 'Other', 0),
 ('#PRS', '#prelation', 2, 'S', 'S/O', 0),
 ('#PRD', '#prelation', 2, 'D', 'D/O', 0),
 ('#PRW', '#prelation', 2, 'W', 'W/O', 0),
 ('#PRC', '#prelation', 2, 'C', 'C/O', 0),
 ('#BPMC', '#BPM', 2, 'C', 'Cash', 0),
 ('#BPML', '#BPM', 2, 'L', 'Online', 0)
ON CONFLICT DO NOTHING;

-- AllMast: occupations, valaya (area; RefNo is its code), mutt, gotra, and the receipt voucher types
-- #1 (cash) and #7 (online) with their bill number series.
INSERT INTO "AllMast" ("AllMastId", "EntityId", type, "Name", "NoMastId", "RefNo", "R", "T") VALUES
 ('#OC1', '#OC', 2, 'Agriculture', NULL, NULL, 0, 0),
 ('#OC2', '#OC', 2, 'Business', NULL, NULL, 0, 0),
 ('#OC3', '#OC', 2, 'Government Service', NULL, NULL, 0, 0),
 ('#OC4', '#OC', 2, 'Private Service', NULL, NULL, 0, 0),
 ('#OC5', '#OC', 2, 'Student', NULL, NULL, 0, 0),
 ('#AREA1', '#AREA', 2, 'Udupi Valaya', NULL, 'UDP', 0, 0),
 ('#AREA2', '#AREA', 2, 'Kundapura Valaya', NULL, 'KDP', 0, 0),
 ('#MTH1', '#MTH', 2, 'Sri Krishna Mutt', NULL, NULL, 0, 0),
 ('#MTH2', '#MTH', 2, 'Sode Mutt', NULL, NULL, 0, 0),
 ('#GTR1', '#GTR', 2, 'Kashyapa', NULL, NULL, 0, 0),
 ('#GTR2', '#GTR', 2, 'Bharadwaja', NULL, NULL, 0, 0),
 ('#GTR3', '#GTR', 2, 'Vasishta', NULL, NULL, 0, 0),
 ('#VTCASH', '#1', 2, 'Cash Receipt', '#BILLC', NULL, 0, 0),
 ('#VTONLINE', '#7', 2, 'Online Receipt', '#BILLL', NULL, 0, 0)
ON CONFLICT DO NOTHING;

-- Locations and sections (UserConfigSub CNL / CNS point here).
INSERT INTO "LocSec" ("LocSecId", name, "BrPfix", "SDID") VALUES
 ('#H', 'Head Office', 'HO', '1'),
 ('01', 'General Section', 'GEN', '1')
ON CONFLICT DO NOTHING;

-- Tenant settings: PGBA gateway bank account, ACN its number, CNL location, CNS section.
INSERT INTO "UserConfigSub" ("ConfigSubID", "ConfigMastId", "ConfigCode", "AnyValue", "SDID", "R", "T") VALUES
 ('#UCS1', '#CMS1154', 'PGBA', '#BANKPG', '1', 0, 0),
 ('#UCS2', '#CMS1154', 'ACN', '50200012345678', '1', 0, 0),
 ('#UCS3', '#CMS1154', 'CNL', '#H', '1', 0, 0),
 ('#UCS4', '#CMS1154', 'CNS', '01', '1', 0, 0)
ON CONFLICT DO NOTHING;

INSERT INTO "ConfigSub" ("ConfigSubID", "CONFIGMASTID", "CONFIGCODE", "ANYVALUE", "R", "T") VALUES
 ('#CS1', '#CMS1154', 'PGBA', '#BANKPG', '0', '0'),
 ('#CS2', '#CMS1154', 'ACN', '50200012345678', '0', '0'),
 ('#CS3', '#CMS1154', 'CNL', '#H', '0', '0'),
 ('#CS4', '#CMS1154', 'CNS', '01', '0', '0')
ON CONFLICT DO NOTHING;

-- Account heads: share capital and the two plan heads under it (members' accounts are opened under
-- a plan head and copy its AcSuperId), registration fee income, refunds, gateway bank, cash.
INSERT INTO "AcMast" ("AcMastId", name, "Account", "Pfix", "Type", "AcSuperId", "AcActId", "AcParentId", "IsClosed", "R", "T", "SDID", "CDT") VALUES
 ('#ACMASSHARECAPITAL', 'Share Capital', 'SHARE CAPITAL', 'SC', 1, '#ACMASSHARECAPITAL', '#ACMASSHARECAPITAL', NULL, 0, 0, 0, '1', '2024-01-01'),
 ('#ACMEMLIFE', 'Life Membership', 'LIFE MEMBERSHIP', 'LM', 2, '#ACMASSHARECAPITAL', '#ACMASSHARECAPITAL', '#ACMASSHARECAPITAL', 0, 0, 0, '1', '2024-01-01'),
 ('#ACMEMANNUAL', 'Annual Membership', 'ANNUAL MEMBERSHIP', 'AM', 2, '#ACMASSHARECAPITAL', '#ACMASSHARECAPITAL', '#ACMASSHARECAPITAL', 0, 0, 0, '1', '2024-01-01'),
 ('#ACREGFEE', 'Registration Fee', 'REGISTRATION FEE', 'RF', 2, '#ACREGFEE', '#ACREGFEE', NULL, 0, 0, 0, '1', '2024-01-01'),
 ('#ACREFUND', 'Membership Refund Payable', 'REFUND PAYABLE', 'RP', 2, '#ACREFUND', '#ACREFUND', NULL, 0, 0, 0, '1', '2024-01-01'),
 ('#BANKPG', 'Payment Gateway Bank', 'GATEWAY BANK', 'BK', 2, '#BANKPG', '#BANKPG', NULL, 0, 0, 0, '1', '2024-01-01'),
 ('#C', 'Cash', 'CASH', 'CA', 2, '#C', '#C', NULL, 0, 0, 0, '1', '2024-01-01')
ON CONFLICT DO NOTHING;

INSERT INTO "ElementAc" ("ElementAcID", "VoAcmastID") VALUES ('#EAC11', '#ACREGFEE') ON CONFLICT DO NOTHING;

-- Plans (ItMast) and their settings per ActionCode (0 view, 1 new membership, 2 renewal):
-- life membership is automatic (ProcessFlow 1), annual membership needs approval (ProcessFlow 2).
INSERT INTO "ItMast" ("ITMastId", "ItName", "SDID", "SaleRate", "isCons", "Type", "R") VALUES
 ('#ITLIFE', 'Life Membership', '1', 1100, 3, 2, 0),
 ('#ITANNUAL', 'Annual Membership', '1', 550, 3, 2, 0)
ON CONFLICT DO NOTHING;

INSERT INTO "MemShipAcNoSetting" ("MemShipAcNoSettingId", sdid, "ITMastId", "ActionCode", "Amount", "RegAmount", "DD", "MM", "YY",
    "PlanEndDD", "PlanEndMM", "PlanPriority", "ProcessFlow", "PfixType", "Remark", "NomastID", "AcmastID", "RegAcmastID", "RejectAcmastID")
SELECT p.id || a.code, '1', p.it, a.code, p.amount, p.reg, 0, 0, p.yy, 0, 0, p.priority, p.flow, p.pfixtype, p.remark, p.nomast, p.acmast, '#ACREGFEE', '#ACREFUND'
FROM (VALUES ('#MSLIFE', '#ITLIFE', 1000.00, 100.00, 99, 1, 1, 1, 'Life Membership', '#NMLIFE', '#ACMEMLIFE'),
             ('#MSANNUAL', '#ITANNUAL', 500.00, 50.00, 1, 2, 2, 2, 'Annual Membership', '#NMANNUAL', '#ACMEMANNUAL'))
     AS p(id, it, amount, reg, yy, priority, flow, pfixtype, remark, nomast, acmast)
CROSS JOIN (VALUES (0::smallint), (1::smallint), (2::smallint)) AS a(code)
ON CONFLICT DO NOTHING;

-- Number series: members (#PARTYMAST), receipts (#BILLC cash, #BILLL online), and the plans' account numbers,
-- whose account heads (AcNoSec) give the account prefix.
INSERT INTO "NoMast" ("NoMastId", "Name", "BrPrefixType", "NoMastType", "Pfix", "Sfix", "R", "T") VALUES
 ('#PARTYMAST', 'Members', 0, 0, 'M', '', 0, 0),
 ('#BILLC', 'Cash Receipts', 1, 0, 'CR', '', 0, 0),
 ('#BILLL', 'Online Receipts', 1, 0, 'OR', '', 0, 0),
 ('#NMLIFE', 'Life Membership Accounts', 0, 0, '', '', 0, 0),
 ('#NMANNUAL', 'Annual Membership Accounts', 0, 0, '', '', 0, 0)
ON CONFLICT DO NOTHING;

INSERT INTO "AcNoSec" ("NomastId", "Acmastid") VALUES
 ('#NMLIFE', '#ACMEMLIFE'),
 ('#NMANNUAL', '#ACMEMANNUAL')
ON CONFLICT DO NOTHING;

-- Number masks (NoElementType: 1 location, 2 section, 3 account head prefix, 5 number):
-- #NOMASK1 (the default) "LM/00001"; #NOMASK2, chosen for #NMANNUAL, "HO/AM/00001".
INSERT INTO "NoMask" ("NoMaskId", "Name", "R", "T") VALUES
 ('#NOMASK1', 'Head/Number', 0, 0),
 ('#NOMASK2', 'Location/Head/Number', 0, 0)
ON CONFLICT DO NOTHING;

INSERT INTO "NoMaskDet" ("NoMaskDetId", "NoMaskId", "NoElementOrd", "NoElementType", "ElementWidth", "Saparator", "SaparatorPosition", "PrefixChar") VALUES
 ('#NOMASK1_1', '#NOMASK1', 1, 3, 0, '/', 1, ''),
 ('#NOMASK1_2', '#NOMASK1', 2, 5, 5, '', 0, '0'),
 ('#NOMASK2_1', '#NOMASK2', 1, 1, 0, '/', 1, ''),
 ('#NOMASK2_2', '#NOMASK2', 2, 3, 0, '/', 1, ''),
 ('#NOMASK2_3', '#NOMASK2', 3, 5, 5, '', 0, '0')
ON CONFLICT DO NOTHING;

INSERT INTO "NoMastMask" ("NoMastMaskId", "NoMastId", "NoMastType", "NoMaskID", "R") VALUES
 ('#NMM1', '#NMANNUAL', NULL, '#NOMASK2', 0)
ON CONFLICT DO NOTHING;

-- The root party every member hangs under.
INSERT INTO "PartyMast" ("PartyMastId", "Name", "KindId", "R", "T", "SDID") VALUES ('#C', 'Members', 'C', 0, 0, '1')
ON CONFLICT DO NOTHING;

-- Staff role offered when staff users are added, and the tenant's host with its payment secret.
INSERT INTO "FentetorRole" ("Id", "RoleName", "DomainRoleID", "SDID", "FentetorAppid", "R", "T") VALUES
 ('#ROLE1', 'Staff', 'Staff', '1', 'PMA', 0, 0)
ON CONFLICT DO NOTHING;

INSERT INTO "FentetorHost" ("Id", "Hosts", "PaymentSecret") VALUES
 ('#HOST1', '127.0.0.1,localhost', 'local_test_secret_000000')
ON CONFLICT DO NOTHING;
