/*
 * Identifies a docflow party by GlobalId and member Guid, with its full and short names, INN and
 * KPP.
 */
using System;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    public class EdiDocflowMemberViewModel
    {
        public string GlobalId { get; set; }
        public Guid MemberGuid { get; set; }
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string Inn { get; set; }
        public string Kpp { get; set; }        
    }
}
