/*
 * Holds the query result for a single EDI docflow as flat fields. The state and template enum
 * values sit beside plain name strings, and the row also carries an EdiSingleDocflowViewModel.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.PlainObject.ViewModel.Docflow;
using System;

namespace PriveRo.Data.Repository.QueryModels
{
    public class EdiSingleDocflowQueryModel
    {
        public string Name                           {get; set;}
        public bool IsArchived                       {get; set;}
        public bool IsOutbound                       {get; set;}
        public DateTime CreationDate                 {get; set;}
        public DocflowStateOption StateId            {get; set;}
        public string InitiatorShortName             {get; set;}
        public string RecipientShortName             {get; set;}
        public DocflowTypeOption TemplateId          {get; set;}
        public string TemplateName                   {get; set;}
        public string StateName                      {get; set;}
        /// <summary>
        /// A second state field, typed with the internal docflow StateOption enum rather than
        /// DocflowStateOption like StateId.
        /// </summary>
        public StateOption InternalDocflowState      {get; set;}
        public EdiSingleDocflowViewModel Model       {get; set;}
    }
}
