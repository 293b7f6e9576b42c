/*
 * Reports whether any participant has IsAwaitingPoa set. A null or empty sequence gives false.
 */
using PriveRo.Data.Models.Identity;
using System.Collections.Generic;
using System.Linq;

namespace PriveRo.Data.Helpers
{
    public static class ParticipantExtensions
    {
        public static bool HasOneOfAwaitingPoa(this IEnumerable<Participant> participants)
        {
            return participants?.Any(p => p.IsAwaitingPoa) ?? false;
        }
    }
}
