/*
 * Entities that expose nullable creation and modification timestamps, both settable by callers.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace PriveRo.Data.Track
{
    public interface ITrackableDbEntity
    {
        DateTime? CreationDate { get; set; }

        DateTime? ModificationDate { get; set; }
    }
}
