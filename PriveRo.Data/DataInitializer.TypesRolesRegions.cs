/*
 * Seeds the reference tables through the shared _context, and each row pairs an enum option with
 * its Russian name. The tables cover package and package-group states, docflow states, abonent and
 * entity types, docflow sources, record states, settings, invitation states, genders, crypto
 * providers, internal docflow states, action, stage and role types, access rights and regions.
 * AddTypes, AddRoles and AddRegions stage rows with no check, while AddInternalDocflowTypes fills
 * only tables that have no stored rows. Only AddRegions calls SaveChanges, so rows staged by the
 * other methods reach the database only through a save on the same context, which means running
 * them before AddRegions or saving again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.InternalDocflow;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        /// <summary>
        /// Размещение доступных типов Пакета документов
        /// </summary>
        private void AddTypes()
        {
            // Add only starts tracking the new entity and writes nothing. Unlike
            // AddInternalDocflowTypes, nothing here checks for stored rows, so every call stages
            // one fresh row per line. The method suits a database whose tables filled here are
            // still empty.
            _context.PackageStates.Add(new PackageState(PackageStateOption.Created, "Создан"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.SignRequired, "Требуется подпись"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Sign, "Подпись"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Signed, "Подписан"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.SignVerificationRequired, "Требуется проверка подписи"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Verified, "Проверен"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.ToSend, "К отправке"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Sending, "Отправка"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Sent, "Отправлен"));
            _context.PackageStates.Add(new PackageState(PackageStateOption.Error, "Ошибка"));

            // Package-group states reuse five of the package-state names (Created, ToSend,
            // Sending, Sent, Error), but they come from a separate enum and go to a separate
            // table. A value added to one enum gets no row in the other table.
            _context.PackageGroupStates.Add(new PackageGroupState(PackageGroupStateOption.Created, "Создан"));
            _context.PackageGroupStates.Add(new PackageGroupState(PackageGroupStateOption.ToSend, "К отправке"));
            _context.PackageGroupStates.Add(new PackageGroupState(PackageGroupStateOption.Sending, "Отправка"));
            _context.PackageGroupStates.Add(new PackageGroupState(PackageGroupStateOption.Sent, "Отправлен"));
            _context.PackageGroupStates.Add(new PackageGroupState(PackageGroupStateOption.Error, "Ошибка"));

            // Thirteen docflow states are staged, one per line. A new DocflowStateOption value
            // needs its own line here, or this seed stages no row for it.
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.Created, "Создан"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.ExpectedNotificationOfReceipt, "Ожидается извещение о получении"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.WaitForOperatorConfirmation, "Ожидается подтверждение оператора"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.RequiresNoticeSign, "Требуется подписать извещение"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.Completed, "Завершен"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.ExpectedResponseSignature, "Ожидается ответная подпись"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.Canceled, "Отклонен"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.RequiresResponseSignature, "Требуется ответная подпись"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.RequiresElaboration, "Требуется уточнение"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.ExpectedElaboration, "Ожидается уточнение"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.RequiresAnnulment, "Требуется аннулирование"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.ExpectsAnnulment, "Ожидается аннулирование"));
            _context.DocflowStates.Add(new DocflowState(DocflowStateOption.Annuled, "Аннулирован"));

            // Three abonent types are staged. Operator appears again below as an entity type, but
            // the two come from different enums and tables.
            _context.AbonentTypes.Add(new AbonentType(AbonentTypeOption.Abonent, "Абонент"));
            _context.AbonentTypes.Add(new AbonentType(AbonentTypeOption.Operator, "Оператор"));
            _context.AbonentTypes.Add(new AbonentType(AbonentTypeOption.Partner, "Партнер"));

            // Only one docflow source is seeded, so this table starts with a single row.
            _context.DocflowSources.Add(new DocflowSource(DocflowSourceOption.PriveRoWebClient, "Веб-клиент Лумирекс ЭДО"));

            // Record states hold the three receiver outcomes: sent to the receiver, accepted and
            // rejected.
            _context.RecordStates.Add(new RecordState(RecordStateOption.Sent, "Отправлено получателю"));
            _context.RecordStates.Add(new RecordState(RecordStateOption.Accepted, "Принято получателем"));
            _context.RecordStates.Add(new RecordState(RecordStateOption.Rejected, "Отвергнуто получателем"));

            // Settings come in automatic and manual pairs for each of three document kinds (UPD,
            // UKD and non-formalized), six rows in all. Adding a document kind means adding both
            // the enum values and both lines here.
            _context.Settings.Add(new Setting(SettingsOption.AutoApproveUpd, "Автоматическое согласование УПД"));
            _context.Settings.Add(new Setting(SettingsOption.AutoApproveUkd, "Автоматическое согласование УКД"));
            _context.Settings.Add(new Setting(SettingsOption.AutoApproveUnformal, "Автоматическое согласование неформализованных документов"));
            _context.Settings.Add(new Setting(SettingsOption.ManualApproveUpd, "Ручное согласование УПД"));
            _context.Settings.Add(new Setting(SettingsOption.ManualApproveUkd, "Ручное согласование УКД"));
            _context.Settings.Add(new Setting(SettingsOption.ManualApproveUnformal, "Ручное согласование неформализованных документов"));

            // Invitation states are staged as three rows: new, accepted and rejected.
            _context.InvitationStates.Add(new InvitationState(InvitationStateOption.New, "Новое"));
            _context.InvitationStates.Add(new InvitationState(InvitationStateOption.Accepted, "Принято"));
            _context.InvitationStates.Add(new InvitationState(InvitationStateOption.Rejected, "Отклонено"));

            // Besides Male and Female, Unknown and NotApplicable get rows too, so the four
            // GenderOption values listed here each have a stored name.
            _context.Genders.Add(new Gender(GenderOption.Unknown, "Неизвестный"));
            _context.Genders.Add(new Gender(GenderOption.Male, "Мужчина"));
            _context.Genders.Add(new Gender(GenderOption.Female, "Женщина"));
            _context.Genders.Add(new Gender(GenderOption.NotApplicable, "Неприменимо"));

            // Four entity types are staged. The Operator value here belongs to EntityTypeOption,
            // not to the AbonentTypeOption used above.
            _context.EntityTypes.Add(new EntityType(EntityTypeOption.Juridical, "Юридическое лицо"));
            _context.EntityTypes.Add(new EntityType(EntityTypeOption.IndividualEntrepreneur, "Индивидуальный предприниматель"));
            _context.EntityTypes.Add(new EntityType(EntityTypeOption.Operator, "Оператор"));
            _context.EntityTypes.Add(new EntityType(EntityTypeOption.Person, "Физическое лицо"));

            // Eight crypto providers are staged, each with its enum value and a name string stored
            // as written. CryptoProHSM and CryptoProHSM2 are separate enum values with different
            // name strings, so both rows exist side by side.
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.VipNet,
                "Infotecs Cryptographic Service Provider"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.CryptoProGOST,
                "Crypto-Pro GOST R 34.10-2001 Cryptographic Service Provider"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.Lissi, "Lissi Cryptographic Service Provider"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.CryptoProHSM, 
                "Crypto-Pro HSM CSP"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.InfotecsHSM, 
                "Infotecs HSM CSP"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.JaCartaGOST,
                "JaCarta GOST R 34.10-2001 Cryptographic Service Provider"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.CryptoProHSM2,
                "CryptoPro HSM CSP"));
            _context.CryptoProviders.Add(new CryptoProvider(CryptoProviderOptions.AktivRutoken,
                "Aktiv ruToken CSP v1.0"));
        }

        /// <summary>
        /// Размещение доступных типов внутреннего связанного с ЭДО документооборота
        /// </summary>
        private void AddInternalDocflowTypes()
        {
            // Any() queries the database, so it sees only saved rows and not entities staged on
            // this context but not yet saved. Calling this method twice before a save therefore
            // stages each set twice. Each of the four tables is checked on its own: a table with
            // even one stored row is left as is, and empty ones are filled.
            if (!_context.InternalDocflowStates.Any())
            {
                // The local delegate only shortens the repeated Add call, and every call below
                // ignores the EntityEntry it returns.
                var add = new Func<StateOption, string,
                    Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry<InternalDocflowState>>(
                    (state, name) =>
                    {
                        return _context.InternalDocflowStates.Add(new InternalDocflowState(state, name));
                    });
                // Six internal docflow states are staged, in the order of the StateOption values
                // named here.
                add(StateOption.New, "Новый");
                add(StateOption.Pending, "Ожидание");
                add(StateOption.Agreement, "Согласование");
                add(StateOption.Signing, "Подпись");
                add(StateOption.Approval, "Утверждение");
                add(StateOption.Prepared, "Подготовлен");
            }

            // Seventeen action types are staged when the table has no stored rows.
            if (!_context.InternalDocflowActionTypes.Any())
            {
                // The name add can be reused because each delegate is scoped to its own if block.
                // This one targets InternalDocflowActionTypes and takes ActionTypeOption, even
                // though its first parameter is still named state.
                var add =
                    new Func<ActionTypeOption, string,
                        Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry<InternalDocflowActionType>>(
                        (state, name) =>
                        {
                            return _context.InternalDocflowActionTypes.Add(new InternalDocflowActionType(state, name));
                        });
                add(ActionTypeOption.Sign, "Подписать");
                add(ActionTypeOption.Confirm, "Согласовать");
                add(ActionTypeOption.Approve, "Утвердить");
                add(ActionTypeOption.SetResponsibles, "Назначить ответственных");
                add(ActionTypeOption.StartChain, "Отправить на согласование и подпись");
                add(ActionTypeOption.RefuseSign, "Отказать в подписи");
                add(ActionTypeOption.RefuseConfirm, "Отказать в согласовании");
                add(ActionTypeOption.Reject, "Отклонить");
                add(ActionTypeOption.ResetChain, "Начать процесс согласования заново");
                add(ActionTypeOption.Send, "Отправить");
                add(ActionTypeOption.Remove, "Удалить");
                add(ActionTypeOption.Edit, "Редактировать");
                add(ActionTypeOption.SetWatchers, "Назначить наблюдателей");
                add(ActionTypeOption.EditStages, "Редактировать этапы");
                add(ActionTypeOption.EditCurrentStage, "Редактировать текущий этап");
                add(ActionTypeOption.RequestOfAnnulment, "Запросить аннулирование");
                add(ActionTypeOption.ResponseOfAnnulment, "Ответить на запроса уннулирования");
            }

            // Stage types use three names that also appear among the states (agreement, approval,
            // signing), but they come from StageTypeOption, a separate enum.
            if (!_context.InternalDocflowStageTypes.Any())
            {
                _context.InternalDocflowStageTypes.Add(new InternalDocflowStageType(StageTypeOption.Agreement, "Согласование"));
                _context.InternalDocflowStageTypes.Add(new InternalDocflowStageType(StageTypeOption.Approval, "Утверждение"));
                _context.InternalDocflowStageTypes.Add(new InternalDocflowStageType(StageTypeOption.Signing, "Подпись"));
            }

            // Role types take EdiRoleTypeOption values and stage three rows: initiator, watcher
            // and responsible.
            if (!_context.InternalDocflowRoleTypes.Any())
            {
                _context.InternalDocflowRoleTypes.Add(new InternalDocflowRoleType(EdiRoleTypeOption.Initiator, "Инициатор"));
                _context.InternalDocflowRoleTypes.Add(new InternalDocflowRoleType(EdiRoleTypeOption.Watcher, "Наблюдатель"));
                _context.InternalDocflowRoleTypes.Add(new InternalDocflowRoleType(EdiRoleTypeOption.Responsible, "Ответственный"));
            }
        }

        /// <summary>
        /// Stages six access rights from RightOption with no check for stored rows and saves
        /// nothing itself, so these rows are written only by a later SaveChanges on the same
        /// context, such as the one at the end of AddRegions. Unlike the other seeding methods here
        /// it is public, so it can be called from outside the class.
        /// </summary>
        public void AddRoles()
        {
            // The variable is named role but holds a Right. Each assignment creates a new
            // instance, and the earlier one stays tracked by the context after the variable is
            // reassigned.
            var role = new Right(RightOption.UserManagement, "Администрирование");
            _context.Rights.Add(role);

            role = new Right(RightOption.StartChain, "Право отправки документа на согласование");
            _context.Rights.Add(role);

            role = new Right(RightOption.Accept, "Согласование документов");
            _context.Rights.Add(role);

            role = new Right(RightOption.Sign, "Подпись документов");
            _context.Rights.Add(role);

            role = new Right(RightOption.ReceiveIncomingDocuments, "Получение входящих документов");
            _context.Rights.Add(role);

            role = new Right(RightOption.SendOutcomingDocuments, "Право отправки исходящих документов");
            _context.Rights.Add(role);
        }

        /// <summary>
        /// Регионы - Приказ ФНС России от 27 апреля 2021 г. № ЕД-7-6/388@
        /// </summary>
        private void AddRegions()
        {
            // Each region gets an explicit numeric id, then its name and two code strings. The ids
            // are not contiguous: 35, 67, 90 to 101 and 103 are absent. Code that reads regions
            // must therefore look them up by id and not assume a dense range.
            _context.Regions.Add(new Region(1, "Калужская область", "40", "29"));
            _context.Regions.Add(new Region(2, "г. Москва", "77", "45"));
            _context.Regions.Add(new Region(3, "Московская область", "50", "46"));
            _context.Regions.Add(new Region(4, "Смоленская область", "67", "66"));
            _context.Regions.Add(new Region(5, "Республика Карелия", "10", "86"));
            _context.Regions.Add(new Region(6, "Липецкая область", "48", "42"));
            _context.Regions.Add(new Region(7, "Белгородская область", "31", "14"));
            _context.Regions.Add(new Region(8, "Рязанская область", "62", "61"));
            _context.Regions.Add(new Region(9, "Ставропольский край", "26", "07"));
            _context.Regions.Add(new Region(10, "Тюменская область", "72", "71"));
            _context.Regions.Add(new Region(11, "Ярославская область", "76", "78"));
            _context.Regions.Add(new Region(12, "Брянская область", "32", "15"));
            _context.Regions.Add(new Region(13, "Новосибирская область", "54", "50"));
            _context.Regions.Add(new Region(14, "Республика Татарстан", "16", "92"));
            _context.Regions.Add(new Region(15, "Тульская область", "71", "70"));
            _context.Regions.Add(new Region(16, "Тамбовская область", "68", "68"));
            _context.Regions.Add(new Region(17, "Нижегородская область", "52", "22"));
            _context.Regions.Add(new Region(18, "Омская область", "55", "52"));
            _context.Regions.Add(new Region(19, "Орловская область", "57", "54"));
            _context.Regions.Add(new Region(20, "Курганская область", "45", "37"));
            _context.Regions.Add(new Region(21, "Ростовская область", "61", "60"));
            _context.Regions.Add(new Region(22, "Самарская область", "63", "36"));
            // The code arguments are kept as strings so that leading zeros survive, for example
            // "08" here and "03" for the next republic below.
            _context.Regions.Add(new Region(23, "Республика Калмыкия", "08", "85"));
            _context.Regions.Add(new Region(24, "Кемеровская область", "42", "32"));
            _context.Regions.Add(new Region(25, "Пермский край", "59", ""));
            _context.Regions.Add(new Region(26, "Курская область", "46", "38"));
            _context.Regions.Add(new Region(27, "Кировская область", "43", "33"));
            _context.Regions.Add(new Region(28, "Ленинградская область", "47", "41"));
            _context.Regions.Add(new Region(29, "Костромская область", "44", "34"));
            _context.Regions.Add(new Region(30, "Вологодская область", "35", "19"));
            _context.Regions.Add(new Region(31, "Тверская область", "69", "28"));
            _context.Regions.Add(new Region(32, "Краснодарский край", "23", "03"));
            _context.Regions.Add(new Region(33, "Республика Саха (Якутия)", "14", "98"));
            _context.Regions.Add(new Region(34, "Челябинская область", "74", "75"));
            // Id 35 is skipped between the entries above and this one, so this entry takes 36.
            _context.Regions.Add(new Region(36, "Иные территории, включая, г. Байконур", "99", ""));
            _context.Regions.Add(new Region(37, "Ивановская область", "37", "24"));
            _context.Regions.Add(new Region(38, "Республика Бурятия", "03", "81"));
            _context.Regions.Add(new Region(39, "Амурская область", "28", "10"));
            _context.Regions.Add(new Region(40, "Республика Хакасия", "19", "95"));
            _context.Regions.Add(new Region(41, "Республика Мордовия", "13", "89"));
            _context.Regions.Add(new Region(42, "Саратовская область", "64", "63"));
            _context.Regions.Add(new Region(43, "Оренбургская область", "56", "53"));
            _context.Regions.Add(new Region(44, "Ханты-Мансийский автономный округ - Югра", "86", ""));
            _context.Regions.Add(new Region(45, "Ульяновская область", "73", "73"));
            _context.Regions.Add(new Region(46, "Свердловская область", "66", "65"));
            _context.Regions.Add(new Region(47, "Владимирская область", "33", "17"));
            _context.Regions.Add(new Region(48, "Чувашская Республика - Чувашия", "21", "97"));
            _context.Regions.Add(new Region(49, "Республика Коми", "11", "87"));
            _context.Regions.Add(new Region(50, "Мурманская область", "51", "47"));
            _context.Regions.Add(new Region(51, "Воронежская область", "36", "20"));
            _context.Regions.Add(new Region(52, "Республика Алтай", "04", "84"));
            _context.Regions.Add(new Region(53, "Республика Марий Эл", "12", "88"));
            _context.Regions.Add(new Region(54, "Сахалинская область", "65", "64"));
            _context.Regions.Add(new Region(55, "Красноярский край", "24", "04"));
            _context.Regions.Add(new Region(56, "Архангельская область и Ненецкий автономный округ", "29", "11"));
            _context.Regions.Add(new Region(57, "Ямало-Ненецкий автономный округ", "89", ""));
            _context.Regions.Add(new Region(58, "Республика Башкортостан", "02", "80"));
            _context.Regions.Add(new Region(59, "Хабаровский край", "27", "08"));
            _context.Regions.Add(new Region(60, "Калининградская область", "39", "27"));
            _context.Regions.Add(new Region(61, "Иркутская область", "38", "25"));
            _context.Regions.Add(new Region(62, "Пензенская область", "58", "56"));
            _context.Regions.Add(new Region(63, "Псковская область", "60", "58"));
            _context.Regions.Add(new Region(64, "Республика Тыва", "17", "93"));
            _context.Regions.Add(new Region(65, "Кабардино-Балкарская Республика", "07", "83"));
            _context.Regions.Add(new Region(66, "Республика Дагестан", "05", "82"));
            // Id 67 is skipped, so numbering continues from 66 to 68.
            _context.Regions.Add(new Region(68, "Алтайский край", "22", "01"));
            _context.Regions.Add(new Region(69, "Забайкальский край", "75", "76"));
            _context.Regions.Add(new Region(70, "Приморский край", "25", "05"));
            _context.Regions.Add(new Region(71, "Чеченская Республика", "20", "96"));
            _context.Regions.Add(new Region(72, "Астраханская область", "30", "12"));
            _context.Regions.Add(new Region(73, "Томская область", "70", "69"));
            _context.Regions.Add(new Region(74, "Республика Северная Осетия - Алания", "15", "90"));
            _context.Regions.Add(new Region(75, "Республика Адыгея (Адыгея)", "01", "79"));
            _context.Regions.Add(new Region(76, "Новгородская область", "53", "49"));
            _context.Regions.Add(new Region(77, "Магаданская область", "49", "44"));
            _context.Regions.Add(new Region(78, "Удмуртская Республика", "18", "94"));
            _context.Regions.Add(new Region(79, "Карачаево-Черкесская Республика", "09", "91"));
            _context.Regions.Add(new Region(80, "Волгоградская область", "34", "18"));
            _context.Regions.Add(new Region(81, "Камчатский край", "41", "30"));
            _context.Regions.Add(new Region(82, "Чукотский автономный округ", "87", "77"));
            _context.Regions.Add(new Region(83, "Республика Ингушетия", "06", "26"));
            _context.Regions.Add(new Region(84, "Еврейская автономная область", "79", "99"));
            _context.Regions.Add(new Region(85, "г. Санкт-Петербург", "78", "40"));
            _context.Regions.Add(new Region(86, "Ненецкий Автономный Округ", "83", ""));
            _context.Regions.Add(new Region(87, "Таймырский Автономный Округ", "84", ""));
            _context.Regions.Add(new Region(88, "Коми-Пермятский автономный округ (Пермский край)", "81", "57"));
            // Id 89 carries "00" in both code positions. It is the last entry before the ids jump
            // to 102.
            _context.Regions.Add(new Region(89, "Территория не определена", "00", "00"));
            // The ids continue at 102 and then 104 to 108, leaving 90 to 101 and 103 unused.
            _context.Regions.Add(new Region(102, "Республика Крым", "91", ""));
            _context.Regions.Add(new Region(104, "Севастополь", "92", ""));
            _context.Regions.Add(new Region(105, "Запорожская область", "90", "23"));
            _context.Regions.Add(new Region(106, "Донецкая Народная Республика", "93", "21"));
            _context.Regions.Add(new Region(107, "Луганская Народная Республика", "94", "43"));
            _context.Regions.Add(new Region(108, "Херсонская область", "95", "74"));

            // Writes every entity this context tracks as added, including rows staged by AddTypes,
            // AddInternalDocflowTypes and AddRoles when they ran earlier on the same context. By
            // default EF Core runs the save in one transaction, so a failure on any row leaves
            // none of the staged rows saved.
            _context.SaveChanges();
        }
    }
}
