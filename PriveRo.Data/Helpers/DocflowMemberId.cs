/*
 * Parses a document-flow member identifier, either a bare GUID or a three-character prefix
 * followed by an inner id, into its parts. The string constructor fills every field and sets
 * IsGuid when either the whole string or the part after the prefix parses as a GUID. The
 * prefix-and-GUID constructor builds the same shape from its parts. Create wraps the string
 * constructor and throws when no GUID was found.
 */
using System;

namespace PriveRo.Data.Helpers
{
    public struct DocflowMemberId
    {
        public string Prefix;
        public string InnerId;
        public string GlobalId;
        public Guid? MemberGuid;
        public bool IsGuid;

        /// <param name="globalId">{Prefix}{InnerId}</param>
        public DocflowMemberId(string globalId)
        {
            // Anything shorter than three characters could not hold the prefix that is split off
            // below.
            if (string.IsNullOrEmpty(globalId) || globalId.Length < 3)
            {
                throw new ArgumentException("Идентификатор пустой или не соответствует формату");
            }
            // Only GlobalId is upper-cased; Prefix and InnerId keep the case of the input.
            GlobalId = globalId.ToUpper();
            if (Guid.TryParse(globalId, out var guid))
            {
                IsGuid = true;
                MemberGuid = guid;
                InnerId = globalId;
                Prefix = null;
            }
            else
            {
                // For example, "ABC" followed by a GUID gives Prefix "ABC" and the GUID text as
                // InnerId. A non-GUID tail leaves MemberGuid null.
                Prefix = globalId.Substring(0, 3);
                InnerId = globalId.Substring(3);
                if (Guid.TryParse(InnerId, out guid))
                {
                    IsGuid = true;
                    MemberGuid = guid;
                }
                else
                {
                    IsGuid = false;
                    MemberGuid = null;
                }
            }
        }

        /// <summary>
        /// Создание идентификатора участника документооборота из префикса оператора и идентификатора участника формата GUID
        /// </summary>
        public DocflowMemberId(string prefix, Guid memberGuid)
        {
            Prefix = prefix;
            MemberGuid = memberGuid;
            IsGuid = true;
            // Guid.ToString gives lowercase hyphenated digits, so GlobalId ends up upper-case
            // while InnerId stays lowercase.
            GlobalId = $"{Prefix}{MemberGuid}".ToUpper();
            InnerId = memberGuid.ToString();
        }

        /// <summary>
        /// Разбирает идентификатор и возвращает результат разбора с GUID
        /// </summary>
        /// <param name="globalId">Идентификатор участника документооборота</param>
        public static DocflowMemberId Create(string globalId)
        {
            var memberId = new DocflowMemberId(globalId);
            if (!memberId.IsGuid)
            {
                throw new Exception("Идентификатор участника документооборота не является GUID");
            }
            if (!memberId.MemberGuid.HasValue)
            {
                throw new ArgumentNullException(nameof(DocflowMemberId) + "." + nameof(MemberGuid));
            }
            return memberId;
        }
    }
}
