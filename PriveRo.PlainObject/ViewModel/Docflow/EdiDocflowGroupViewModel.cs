/*
 * Summarizes a docflow group by name, with its sent, unsent and primary counts.
 */
using System;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    public class EdiDocflowGroupViewModel
    {
        public Guid GroupGuid { get; set; }
        public string Name { get; set; }
        public int PrimaryCount { get; set; }
        public int Sent { get; set; }
        public int Unsent { get; set; }
        /// <summary>
        /// Null until something in the group is sent.
        /// </summary>
        public DateTime? SentDate { get; set; }
    }
}
