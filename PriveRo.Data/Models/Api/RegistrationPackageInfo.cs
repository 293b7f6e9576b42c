/*
 * Registration data for a package: docflow and transaction types, workflow ids, sender, recipient
 * type, and a list of the same per-document entries that ExtendedPackageInfo uses.
 */
using PriveRo.Data.Enums;

using System;
using System.Collections.Generic;

namespace PriveRo.Data.Models.Api
{
    public class RegistrationPackageInfo
    {
        #region ctors

        public RegistrationPackageInfo()
        {
            // Starts empty so that documents can be added right away.
            DocumentInfoList = new List<ExtendedPackageDocumentInfo>();
        }

        #endregion

        #region properties

        public string DocflowType { get; set; }

        public string TransactionType { get; set; }

        public Guid WorkflowId { get; set; }

        public string InboundWorkflowId { get; set; }

        public List<ExtendedPackageDocumentInfo> DocumentInfoList { get; set; }

        public string SenderId { get; set; }

        public string RecipientType { get; set; }

        #endregion
    }
}
