/*
 * Shared constants and read-only lookups for the data layer: identifier lengths and validation
 * patterns, byte-size limits, role and brand names, billing status groupings, docflow direction
 * GUIDs and document codes, two fixed operator participants, and groupings of crypto providers.
 * Nested static classes Regexes and Docflow keep related values under one prefix. The const
 * members are compile-time values copied into the code that uses them, while the static fields and
 * arrays are built once at type initialization and shared by every caller.
 */
using PriveRo.Data.Models.Api;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Enums;
using System.Collections.Generic;
using System;
using PriveRo.Data.Models;

namespace PriveRo.Data
{
    public static class Constants
    {
        public const int PLUGIN_TIMEOUT = 420000;
        /// <summary>
        /// These lengths match the INN pattern in Regexes, which accepts exactly 10 or 12 digits.
        /// </summary>
        public const int UL_INN_LENGTH = 10;
        public const int IP_INN_LENGTH = 12;
        public const int UL_KPP_LENGTH = 9;
        public const int TAX_PAYER_CATEGORY = 1;
        public const int EDO_RECIPIENT_TYPE = 10;

        public const int MAX_POST_LENGTH = 128;

        /// <summary>
        /// Byte counts: 200 * 1024 * 1024 = 209,715,200. The largest, MB500 = 524,288,000, still
        /// fits in an int.
        /// </summary>
        public const int MB200 = 200 * 1024 * 1024;
        public const int MB10 = 10 * 1024 * 1024;
        public const int MB500 = 500 * 1024 * 1024;

        public const int Invitation_TTL = 30;

        public const string ADMINISTRATOR_ROLE = "Администратор";
        public const string EMPTY_ROLE = "Без прав";

        public const string AR_BRAND_NAME = "AR";
        public const string GPB_BRAND_NAME = "GPB";
        public const string GISP_BRAND_NAME = "GISP";

        public static Guid DEMO_LICENSE_GUID = new Guid("E088BF7D-E10E-4E9D-A3A3-91A1E71472F2");
        public const int SECURE_STORAGE_PRODUCT_TYPE = 6;

        public const short REJECT_MESSAGE_LIMIT = 2000;

        /// <summary>
        /// PaymentReceived appears in both this list and BILLING_UNACTIVATED_STATES, so a purchase
        /// in that state counts as purchased and as not yet activated at once.
        /// </summary>
        public static List<PurchaseStatusOption> BILLING_PURCHASED_STATES = new List<PurchaseStatusOption> { PurchaseStatusOption.PaymentReceived, PurchaseStatusOption.Activation, PurchaseStatusOption.ActivationComplete };
        public static List<PurchaseStatusOption> BILLING_UNACTIVATED_STATES = new List<PurchaseStatusOption> { PurchaseStatusOption.Pending, PurchaseStatusOption.PaymentReceived };
        public static string BILLING_MSG_LICENSE_IS_DEFAULT_OR_EMPTY = "Текущий тариф не активен, либо является демонстрационным. Отправка недоступна.";

        public static string PLUGIN_APP_FILENAME = "PriveRo.Plugin.exe";

        public static List<DocflowTypeOption> ДО_24_26 = new List<DocflowTypeOption>()
            {
                DocflowTypeOption.Act25,
                DocflowTypeOption.Torg26,
                DocflowTypeOption.UPD,
                DocflowTypeOption.UPD2019
            };

        /// <summary>
        /// Reuses the GPB and GISP brand constants so that a brand check against this array stays
        /// in step with those names.
        /// </summary>
        public static readonly string[] GpbBrandNames = new string[]
        {
            Constants.GPB_BRAND_NAME,
            Constants.GISP_BRAND_NAME
        };

        /// <summary>
        /// Entries are lowercase and include the leading dot, so an extension must be in that form
        /// to match.
        /// </summary>
        public static readonly string[] UnformalPrintExtensions =
            new string[] { ".jpg", ".jpeg", ".png", ".pdf", ".html", ".htm" };

        public static class Regexes
        {
            public const string INN = "^(\\d{10}|\\d{12})$";
            /// <summary>
            /// Nine characters: two digits that are not both zero, two digits, two characters that
            /// are digits or uppercase Latin letters, then three digits. For example, 402901001
            /// splits into 40, 29, 01 and 001 and matches.
            /// </summary>
            public const string KPP = @"^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-Z]{2})([0-9]{3})$";
        }

        public static string[] RejectMessageDocumentKNDList =
        {
            "1115113",
            "1115119"
        };

        public static class Docflow
        {
            public static class EDI
            {
                /// <summary>
                /// The getter builds a new Guid on each read, but the value is always the same, so
                /// reads compare equal.
                /// </summary>
                public static Guid DirectionGuid { get => new Guid("F02F9DD6-7EAF-485D-BC4E-868E33137160"); }

                /// <summary>
                /// Two-character codes kept as strings so that leading zeros such as "01" are
                /// preserved; UNFORMAL_DEFAULT_DOCUMENT_CODE is one of them.
                /// </summary>
                public static string[] UnformalDocumentCodes =
                    new string[]{
                        "01",
                        "11",
                        "12",
                        "13",
                        "14",
                        "15",
                        "16",
                        "17",
                        "18",
                        "19",
                        "20",
                        "21",
                        "50"
                    };

                public static class DocumentFunctions
                {
                    public const string СЧФ = "СЧФ";
                    public const string СЧФДОП = "СЧФДОП";
                    public const string ДОП = "ДОП";
                    public const string КСЧФ = "КСЧФ";
                    public const string КСЧФДИС = "КСЧФДИС";
                    public const string ДИС = "ДИС";
                }

                public const string DOCFLOW_CODE_UNFORMAL = "23";
                public const string DOCFLOW_CODE_DRAFT = "98";

                public const string UNFORMAL_DEFAULT_DOCUMENT_CODE = "01";
                public const string UNFORMAL_DEFAULT_DOCUMENT_TYPE = "неформализованный";

                public const string REJECT_MESSAGE_DECLINE = "Отказано в утверждении";
                public const string REJECT_MESSAGE_ANNULMENT = "Запрошено аннулирование";
                public const string REJECT_MESSAGE_ANNULMENT_DECLINE = "Отказано в аннулировании";
            }

            public static class FNS
            {
                public static Guid DirectionGuid { get => new Guid("E1601C24-59E3-4FEF-8D31-C554F852D4B4"); }
            }

            public static class Operator
            {
                public static Guid DirectionGuid { get => new Guid("D421D24D-4B01-4D03-9F96-F4BDBD8F2E86"); }
                /// <summary>
                /// Static fields rather than properties, so one Guid value is created once and
                /// shared.
                /// </summary>
                public static Guid КА_Guid = new Guid("A195DDC2-5A93-4030-825B-9690C239163C");
                public static Guid ГПБ_Guid = new Guid("2F557AC3-8353-4C4D-8A57-03A0D93144EC");
                /// <summary>
                /// One ParticipantInfo instance is created at type initialization and the same
                /// reference is returned to every caller.
                /// </summary>
                public static ParticipantInfo КА =
                    new ParticipantInfo
                    {
                        AbonentId = "2AE",
                        Inn = "4029017981",
                        Kpp = "402901001",
                        Name = "АО Вектор Связь",
                        Type = EntityTypeOption.Operator
                    };
                public static ParticipantInfo ГПБ =
                    new ParticipantInfo
                    {
                        AbonentId = "2LB",
                        Inn = "7724514910",
                        Kpp = "772801001",
                        Name = "АО Торговый Узел",
                        Type = EntityTypeOption.Operator
                    };
            }
        }

        /// <summary>
        /// Three separate groupings, so a provider's group is decided by which array contains it;
        /// DssProviders holds only DSS.
        /// </summary>
        public static readonly CryptoProviderOptions[] TokenProviders = new CryptoProviderOptions[] { CryptoProviderOptions.Rutoken2, CryptoProviderOptions.JaCerta2 };
        public static readonly CryptoProviderOptions[] CloudProviders = new CryptoProviderOptions[] { CryptoProviderOptions.InfotecsHSM, CryptoProviderOptions.CryptoProHSM, CryptoProviderOptions.CryptoProHSM2, CryptoProviderOptions.InfotecsGOST2012HSM };
        public static readonly CryptoProviderOptions[] DssProviders = new CryptoProviderOptions[] { CryptoProviderOptions.DSS };
    }

}
