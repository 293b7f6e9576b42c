/*
 * Outgoing record of a workflow, its sender and recipient ids, and the abonents that still have
 * unread packages in it.
 */
using System;

namespace PriveRo.Data.Models.Api.Out
{
    public class UnreadDocflow
    {
        #region properties
        public Guid WorkflowId { get; set; }
        public string WorkflowSenderId { get; set; }
        public string WorkflowRecipientId { get; set; }
        public string[] AbonentsWithUnreadPackages { get; set; }
        #endregion
    }
}
