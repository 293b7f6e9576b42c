/*
 * Cancel request for a package. Its type is checked by ValidEnumValue but is not marked Required,
 * and it also carries a message, optional SenderGuid and PoaGuid, and the docflows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Models.Api.In
{
    public class PackageCancelModel
    {
        [ValidEnumValue]
        public CancelType Type { get; set; }

        public string Message { get; set; }

        public Guid? SenderGuid { get; set; }

        public List<DocflowAnswerModel> Docflows { get; set; }

        public Guid? PoaGuid { get; set; }
    }
}
