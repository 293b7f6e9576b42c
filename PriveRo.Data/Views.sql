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

-- EdiDocflowView
-- Документообороты для списков и карточки: строка на документооборот, пользователя абонента-владельца (WatcherGuid)
-- и подразделение документооборота (DepartmentGuid). Запись списка (RecordGuid) - группа документов или документооборот
-- вне группы; ответственный внутреннего документооборота - в полях InitiatorName, InitiatorSurname, InitiatorPatronymic.
CREATE OR REPLACE VIEW "EdiDocflowView" AS
SELECT d."DocflowGuid",
       d."WorkflowGuid",
       d."Name" AS "DocflowName",
       d."IsArchived",
       d."IsOutbound",
       d."StateId" AS "DocflowStateId",
       d."CreationDate",
       d."SentDate",
       d."DocumentDate",
       d."MainDocumentCode",
       d."TemplateId",
       tpl."Name" AS "TemplateName",
       st."Name" AS "StateName",
       COALESCE(idf."StateId", 0) AS "InternalDocflowStateId",
       sm."GlobalId" AS "SenderGlobalId",
       sm."MemberGuid" AS "SenderGuid",
       sa."FullName" AS "SenderFullName",
       sa."ShortName" AS "SenderShortName",
       sa."Inn" AS "SenderInn",
       sa."Kpp" AS "SenderKpp",
       rm."GlobalId" AS "RecipientGlobalId",
       rm."MemberGuid" AS "RecipientGuid",
       ra."FullName" AS "RecipientFullName",
       ra."ShortName" AS "RecipientShortName",
       ra."Inn" AS "RecipientInn",
       ra."Kpp" AS "RecipientKpp",
       sa."ShortName" AS "InitiatorShortName",
       rp."Name" AS "InitiatorName",
       rp."Surname" AS "InitiatorSurname",
       rp."Patronymic" AS "InitiatorPatronymic",
       d."IsMainInGroup",
       d."IsPrimaryInGroup",
       d."GroupGuid",
       g."Name" AS "GroupName",
       g."PrimaryCount",
       w."UserGuid" AS "WatcherGuid",
       COALESCE(d."GroupGuid", d."DocflowGuid") AS "RecordGuid",
       (SELECT s."RejectMessage"
        FROM "InternalDocflowStages" s
        WHERE s."DocflowId" = d."DocflowGuid" AND s."RejectMessage" IS NOT NULL
        ORDER BY s."EndDate" DESC NULLS LAST, s."Position" DESC
        LIMIT 1) AS "InnerRejectMessage",
       dd."DepartmentGuid"
FROM "Docflows" d
JOIN "DocflowTemplates" tpl ON tpl."TemplateId" = d."TemplateId"
JOIN "DocflowStates" st ON st."StateId" = d."StateId"
JOIN "Participants" w ON w."MemberGuid" = d."OwnerGuid" AND w."UserGuid" IS NOT NULL
LEFT JOIN "InternalDocflows" idf ON idf."DocflowGuid" = d."DocflowGuid"
LEFT JOIN "Participants" resp ON resp."ParticipantGuid" = idf."ResponsibleId"
LEFT JOIN "Persons" rp ON rp."PersonGuid" = resp."PersonGuid"
LEFT JOIN "DocflowMembers" sm ON sm."MemberGuid" = d."InitiatorGuid"
LEFT JOIN "Abonents" sa ON sa."AbonentGuid" = sm."AbonentGuid"
LEFT JOIN "DocflowMembers" rm ON rm."MemberGuid" = d."RecipientGuid"
LEFT JOIN "Abonents" ra ON ra."AbonentGuid" = rm."AbonentGuid"
LEFT JOIN "DocflowGroups" g ON g."GroupGuid" = d."GroupGuid"
LEFT JOIN "DocflowDepartments" dd ON dd."DocflowGuid" = d."DocflowGuid";

-- ParticipantsWithCertificateView
-- Сотрудники участника документооборота (MemberGuid), строка на каждое право роли сотрудника (Right);
-- HasCertificate - есть действующий основной сертификат, IsLocked - сотрудник отключен (DateOff). Удаленные не входят.
CREATE OR REPLACE VIEW "ParticipantsWithCertificateView" AS
SELECT p."MemberGuid",
       p."ParticipantGuid",
       pe."Name",
       pe."Surname",
       pe."Patronymic",
       pr."RightId" AS "Right",
       EXISTS (SELECT 1
               FROM "ParticipantCertificates" pc
               JOIN "Certificates" c ON c."CertificateGuid" = pc."CertificateGuid"
               WHERE pc."ParticipantGuid" = p."ParticipantGuid" AND pc."IsMain"
                 AND c."StartDate" <= LOCALTIMESTAMP AND c."EndDate" >= LOCALTIMESTAMP) AS "HasCertificate",
       p."DateOff" IS NOT NULL AS "IsLocked"
FROM "Participants" p
JOIN "Persons" pe ON pe."PersonGuid" = p."PersonGuid"
JOIN "Permissions" pr ON pr."RoleGuid" = p."RoleGuid"
WHERE p."DeletedDate" IS NULL;
