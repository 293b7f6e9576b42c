/*
 * Answer request for a package, made of a required type checked by ValidEnumValue, optional
 * SenderGuid and PoaGuid, a message, a comment and the docflows it applies to.
 */
using System;
using System.Collections.Generic;
using PriveRo.Data.Attributes;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models.Api.In
{
    public class PackageAnswerModel
    {
        [Required]
        [ValidEnumValue]
        public AnswerType Type { get; set; }

        public Guid? SenderGuid { get; set; }

        public string Message { get; set; }

        public string Comment { get; set; }

        public List<DocflowAnswerModel> Docflows { get; set; }

        public Guid? PoaGuid { get; set; }
    }
}
