/*
 * Outgoing flat description of a package: ids, group, transaction type and code, docflow state,
 * comment and signing flag. It also holds the owner, the sender and receiver given both as
 * nullable Guids and as global id strings, and the document list.
 */
using PriveRo.Data.Models.Enums;

using System;
using System.Collections.Generic;

namespace PriveRo.Data.Models.Api.Out
{
    //NOTE: наследование от PackageModelBase не используется, поскольку SignModel в некоторых местах выглядит как-то не очень, так просто получше
    public class PackageExportModel
    {
        #region properties
        public Guid Id { get; set; }

        public Guid? GroupGuid { get; set; }
        public string TransactionType { get; set; }
        public string TransactionCode { get; set; }
        public string DocflowState { get; set; }
        public Guid? LinkedWorkflowId { get; set; }
        public string Comment { get; set; }
        public bool SignRequired { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null unless the producer assigns it.
        /// </summary>
        public List<DocumentExportModel> Documents { get; set; }
        public Guid OwnerId { get; set; }
        public Guid? SenderId { get; set; }

        public string SenderGlobalId { get; set; }

        public Guid? ReceiverId { get; set; }
        public string ReceiverGlobalId { get; set; }
        #endregion
    }
}
