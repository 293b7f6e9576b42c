-- ContragentView
-- Контрагенты абонента (OwnerGuid): принятые записи адресной книги, видимые ему с любой стороны записи
-- (SourceType = 1, AddressBook), и организации из редактора контрагентов (SourceType = 2, Custom).
CREATE OR REPLACE VIEW "ContragentView" AS
SELECT book."ContractorGuid",
       book."OwnerGuid",
       NULL::uuid AS "SourceMemberGuid",
       a."Inn",
       a."Kpp",
       a."ShortName",
       o."Name" AS "OperatorName",
       m."GlobalId",
       1 AS "SourceType",
       a."EntityTypeId" AS "ContractorType",
       book."CreationDate"
FROM (SELECT r."OwnerGuid", r."ContractorGuid", r."CreationDate"
      FROM "AddressBookRecords" r
      WHERE r."StateId" = 2 AND r."RejectedDate" IS NULL AND r."OwnerView"
      UNION ALL
      SELECT r."ContractorGuid", r."OwnerGuid", r."CreationDate"
      FROM "AddressBookRecords" r
      WHERE r."StateId" = 2 AND r."RejectedDate" IS NULL AND r."ContractorView") book
JOIN "DocflowMembers" m ON m."MemberGuid" = book."ContractorGuid"
JOIN "Abonents" a ON a."AbonentGuid" = m."AbonentGuid"
JOIN "Operators" o ON o."OperatorGuid" = m."OperatorGuid"
UNION ALL
SELECT ec."EditorContractorGuid",
       ec."OwnerGuid",
       ec."SourceMemberGuid",
       ec."Inn",
       ec."Kpp",
       ec."Name",
       o."Name",
       m."GlobalId",
       2,
       ec."TypeId",
       ec."CreationDate"
FROM "EditorContractors" ec
LEFT JOIN "DocflowMembers" m ON m."MemberGuid" = ec."SourceMemberGuid"
LEFT JOIN "Operators" o ON o."OperatorGuid" = m."OperatorGuid";
