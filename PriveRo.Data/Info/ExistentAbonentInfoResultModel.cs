/*
 * Reports whether an abonent already exists, its tax authority code and brief details of its
 * users. Each user entry holds a login, phone, SNILS, email, and gender as text.
 */
using System.Collections.Generic;

namespace PriveRo.Data.Info
{
    public class ExistentAbonentInfoResultModel
    {
        public bool Exists { get; set; }
        public string TaxAuthorityCode { get; set; }
        public List<ExistentAbonentUserInfoModel> UserInfos { get; set; }
    }

    public class ExistentAbonentUserInfoModel
    {
        public string Login { get; set; }
        public string PhoneNumber { get; set; }
        public string Gender { get; set; }
        public string Snils { get; set; }
        public string Email { get; set; }
    }
}
