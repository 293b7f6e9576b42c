/*
 * Carries one document with its signs, plus recipient, sender, an optional linked docflow id, a
 * comment and signing flags. Only Comment is annotated, with a cap of 2000 characters.
 */
using PriveRo.Data.Models.Api.In;
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models.Api.In
{
    public class ImportMultipleFileModel
    {
        public DocumentWithSignsModel Document { get; set; }
        public string RecipientId { get; set; }
        public string SenderId { get; set; }
        public Guid? LinkedDocflowId { get; set; }
        [MaxLength(2000, ErrorMessage = "Максимальная длина комментария - 2000 знаков")]
        public string Comment { get; set; }
        public bool? IsSignRequired { get; set; }
        public bool SendWithoutSign { get; set; }
    }
}
