/*
 * Incoming request bodies. AnswerModel and CancelDocflowModel carry a type, a sign for the primary
 * document, a message and optional sender and Poa ids. DocflowAnswerModel pairs a workflow id with
 * a sign.
 */
using PriveRo.Data.Attributes;

using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models.Api.In
{
    public class AnswerModel
    {
        #region properties
        /// <summary>
        /// Required is applied together with ValidEnumValue here, whereas CancelDocflowModel
        /// applies only ValidEnumValue to its Type.
        /// </summary>
        [Required, ValidEnumValue]
        public AnswerType Type { get; set; }
        public string SignPrimaryDocumentForAnswer { get; set; }
        public string Message { get; set; }
        public string Comment { get; set; }

        /// <summary>
        /// Both ids are nullable, so a request may leave them out.
        /// </summary>
        public Guid? SenderGuid { get; set; }
           
        public Guid? PoaGuid { get; set; }
        #endregion
    }

    public class CancelDocflowModel
    {
        #region properties
        [ValidEnumValue]
        public CancelType Type { get; set; }
        public string SignPrimaryDocumentForAnswer { get; set; }
        public string Message { get; set; }

        public Guid? SenderGuid { get; set; }

        public Guid? PoaGuid { get; set; }
        #endregion
    }

    //NOTE: Не использую единую модель, поскольку непонятно, какой Sign требуется в представленном содержимом

    public class DocflowAnswerModel
    {
        #region properties
        public Guid WorkflowGuid { get; set; }
        public string Sign { get; set; }
        #endregion
    }
}
