#region

using System;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Ответственный участник по контрагенту владельца.
/// </summary>
public class ResponsibleParticipant
{
    /// <summary>
    /// No key or foreign-key attributes are declared, so these three Guids are plain values in this
    /// class.
    /// </summary>
    public Guid ParticipantGuid { get; set; }

    public Guid ContractorGuid { get; set; }

    public Guid OwnerGuid { get; set; }
}
