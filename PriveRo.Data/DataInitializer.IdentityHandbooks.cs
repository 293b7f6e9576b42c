/*
 * Seeds lookup tables for the identity area of the data context: registration request states,
 * countries read from a JSON catalog, and passport types. Each private method adds its rows to the
 * shared _context and then calls SaveChanges. Every table is therefore committed on its own, and a
 * failure in one method leaves tables filled by earlier calls in place. None of the methods checks
 * for rows that already exist, so they suit tables that are still empty.
 */
using System.Collections.Generic;
using System.IO;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using Newtonsoft.Json;

namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        /// <summary>
        /// Adds nine request states, one for each RegistrationRequestStateOption value used here,
        /// each paired with the Russian text shown to users.
        /// </summary>
        private void AddRegistrationRequestStates()
        {
            _context.RegistrationRequestStates.Add(new RegistrationRequestState(RegistrationRequestStateOption.New,
                "Создано"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.RequestedToAdmin,
                    "Отправлено администратору"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.AcceptedByAdmin, "Одобрено администратором"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.RejectedByAdmin,
                    "Отклонено администратором"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.Sent, "Отправлено"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.Rejected, "Отклонено"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.Registered, "Зарегистрировано"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.CheckError, "Ошибка проверки"));
            _context.RegistrationRequestStates.Add(
                new RegistrationRequestState(RegistrationRequestStateOption.ResponseCheckError, "Ошибка проверки ответа"));

            // Commits all nine states in one save; until this call the entries are only tracked by
            // the context.
            _context.SaveChanges();
        }

        /// <summary>
        /// The caller supplies the folder path; the file name CountriesCatalog.json is fixed and
        /// joined to it with Path.Combine.
        /// </summary>
        private void AddCountriesCatalog(string handbooksFolderPath)
        {
            // File.ReadAllText throws if the file is missing. If the file holds the JSON literal
            // null, DeserializeObject returns null and the loop below throws on it.
            var countries =
                JsonConvert.DeserializeObject<List<Country>>(
                    System.IO.File.ReadAllText(Path.Combine(handbooksFolderPath,"CountriesCatalog.json")));

            // Countries are added exactly as deserialized, with no filtering or duplicate check,
            // so two identical JSON entries produce two Add calls.
            foreach (var country in countries)
                _context.Countries.Add(country);

            _context.SaveChanges();
        }
        
        /// <summary>
        /// Adds one passport type for each listed PassportTypeOption, each with its Russian
        /// document name, ending with Other as a catch-all entry.
        /// </summary>
        private void AddPassportTypes()
        {
            // AddRange stages the whole list in one call; the SaveChanges below is what writes the
            // entries to the database.
            _context.PassportTypes.AddRange(new List<PassportType>
            {
                new PassportType(PassportTypeOption.PassportOfTheCitizenOfTheUSSR,
                    "Паспорт гражданина СССР"),
                new PassportType(PassportTypeOption.ForeignPassportOfTheCitizenOfTheUSSR,
                    "Загранпаспорт гражданина СССР"),
                new PassportType(PassportTypeOption.BirthCertificate, "Свидетельство о рождении"),
                new PassportType(PassportTypeOption.Identification, "Удостоверение личности"),
                new PassportType(PassportTypeOption.HelpRelease, "Справка об освобождении"),
                new PassportType(PassportTypeOption.PassportMinmorflot, "Паспорт Минморфлота"),
                new PassportType(PassportTypeOption.MilitaryId, "Военный билет"),
                new PassportType(PassportTypeOption.DiplomaticRussianCitizenPassport,
                    "Дипломатический паспорт гражданина РФ"),
                new PassportType(PassportTypeOption.PassportOfForeignCitizen,
                    "Паспорт иностранного гражданина"),
                new PassportType(PassportTypeOption.ImmigrantCertificate,
                    "Свидетельство о регистрации ходатайства иммигранта о признании его беженцем"),
                new PassportType(PassportTypeOption.Residence, "Вид на жительство"),
                new PassportType(PassportTypeOption.RefugeeCertificate, "Удостоверение беженца"),
                new PassportType(PassportTypeOption.TemporaryIdentity,
                    "Временное удостоверение личности гражданина РФ"),
                new PassportType(PassportTypeOption.TemporaryPermit,
                    "Разрешение на временное проживание лица без гражданства в Российской Федерации"),
                new PassportType(PassportTypeOption.RussianCitizenPassport, "Паспорт гражданина РФ"),
                new PassportType(PassportTypeOption.RussianCitizenForeignPassport,
                    "Загранпаспорт гражданина РФ"),
                new PassportType(PassportTypeOption.ForeignBirthCertificate,
                    "Свидетельство о рождении, выданное уполномоченным органом иностранного государства"),
                new PassportType(PassportTypeOption.Seaman, "Паспорт моряка"),
                new PassportType(PassportTypeOption.Other, "Иные документы")
            });
            _context.SaveChanges();
        }
    }
}
