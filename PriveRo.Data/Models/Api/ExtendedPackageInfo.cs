/*
 * Gathers package-level data around a list of per-document entries, and the first entry in that
 * list serves as the main document. The data covers direction, docflow and transaction codes,
 * workflow ids, sender, recipient, group flags, comment and reject message. Assigning Package
 * links the two objects both ways, so either side can reach the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Models.Api
{
    public class ExtendedPackageInfo
    {
        #region ctors

        public ExtendedPackageInfo()
        {
            // Starting with an empty list lets callers add entries without a null check, though
            // the setter can still replace it with null.
            DocumentInfoList = new List<ExtendedPackageDocumentInfo>();
        }

        #endregion

        #region properties

        public Guid Direction { get; set; }

        public string DocflowCode { get; set; }

        public string TransactionCode { get; set; }

        public string TransactionType { get; set; }

        public Guid WorkflowId { get; set; }

        public string InboundWorkflowId { get; set; }

        public string MainDocumentName { get; set; }

        public List<ExtendedPackageDocumentInfo> DocumentInfoList { get; set; }

        public ExtendedPackageDocumentInfo MainDocument
        {
            get
            {
                ExtendedPackageDocumentInfo res = null;

                // A null or empty list gives null; otherwise list order alone decides which
                // document is main.
                if (DocumentInfoList != null && DocumentInfoList.Count > 0)
                {
                    res = DocumentInfoList.First();
                }

                return res;
            }
        }

        public string SenderId { get; set; }

        public string RecipientId { get; set; }

        private Package _package = null;

        public Package Package
        {
            get
            {
                return _package;
            }
            set
            {
                _package = value;

                // The package's back-reference is written only when it does not already point to
                // this instance, which avoids a redundant assignment.
                if (_package.ExtendedInfo != this)
                {
                    _package.ExtendedInfo = this;
                }
            }
        }

        public Guid? LinkedWorkflowId { get; set; }

        public Guid? DocflowGroupGuid { get; set; }
        
        public int GroupPrimaryCount { get; set; }

        public bool IsMainInGroup { get; set; }

        public bool IsPrimaryInGroup { get; set; }

        public string Comment { get; set; }

        public string RejectMessage { get; set; }

        #endregion
    }
}
