/*
 * Lists response types valued 0 to 9 by position, with Unknown at 0. Also defines a response
 * document model, extending DocumentModelBase, whose every property is marked Required: a
 * ResponseImportType, a workflow guid, docflow, document and transaction codes, and sender and
 * recipient ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Api.In;

namespace PriveRo.Data.Api.In
{
    public enum ResponseType
    {
        Unknown = 0,
        Auto,
        EdiApproval,
        EdiCorrectionNotification,
        EdiAnnulmentCreate,
        EdiAnnulmentAccept,
        EdiAnnulmentDecline,
        AutoEdiCorrectionNotification,
        IOPCreation,
        DraftSign
    }
}

namespace PriveRo.Data.Models.Api.In
{
    public class ResponseDocumentModel : DocumentModelBase
    {
        [Required]
        public ResponseImportType Type { get; set; }

        [Required]
        public Guid WorkflowGuid { get; set; }

        [Required]
        public string DocflowCode { get; set; }

        [Required]
        public string DocumentCode { get; set; }

        [Required]
        public string TransactionCode { get; set; }

        [Required]
        public string SenderId { get; set; }

        [Required]
        public string RecipientId { get; set; }
    }
}
