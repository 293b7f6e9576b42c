/*
 * Pairs a group with its docflows.
 */
using System.Collections.Generic;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    public class EdiDocflowViewModel
    {
        /// <summary>
        /// EdiSingleDocflowViewModel.Group carries JsonIgnore, so the group is serialized once,
        /// here.
        /// </summary>
        public EdiDocflowGroupViewModel Group { get; set; }
        public List<EdiSingleDocflowViewModel> Docflows { get; set; }
    }
}
