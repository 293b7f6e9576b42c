/*
 * Defines transfer shapes around registration: an email verification record, a request paired with
 * fields to disable, a flattened view of a RegistrationRequest, and a registration outcome with
 * the ids it produced.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;

namespace PriveRo.Data.Info
{
    public class EmailRegistrationRequest
    {
        public string Token { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsVerified { get; set; }
    }
    public class RegistrationRequestWithRightsModel
    {
        public DocflowMemberParticipantModel Request { get; set; }
        public List<string> DisabledFields { get; set; }
    }
    public class RegistrationRequestModel
    {
        public RegistrationRequestModel()
        {
        }

        /// <summary>
        /// StateName is null when the State navigation is null. errorMessage defaults to an empty
        /// string rather than null, so a call without it gives an empty ErrorMessage.
        /// </summary>
        public RegistrationRequestModel(RegistrationRequest request, string errorMessage = "")
        {
            RegistrationRequestGuid = request.RegistrationRequestGuid;
            StateId = request.StateId;
            StateName = request.State?.Name;
            Message = request.Message;
            ErrorMessage = errorMessage;
            RegType = request.Type;
        }

        public Guid RegistrationRequestGuid { get; set; }

        public RegistrationRequestStateOption StateId { get; set; }

        public string StateName { get; set; }

        public string Message { get; set; }

        public string ErrorMessage { get; set; }

        public RegistrationRequestTypeOption RegType { get; set; }
    }

    public class RegistrationResultModel
    {
        /// <summary>
        /// This is the only constructor and it sets just the two values given. Every id and
        /// PoaAddingResult stay at their defaults until assigned.
        /// </summary>
        public RegistrationResultModel(RegistrationResult registrationResult, bool isAdmin = false)
        {
            RegistrationResult = registrationResult;
            AlreadyHasAdmin = isAdmin;
        }

        public RegistrationResult RegistrationResult { get; set; }
        public bool AlreadyHasAdmin { get; set; }
        public Guid AbonentGuid { get; set; }
        public Guid ParticipantGuid { get; set; }
        public Guid DocflowMemberGuid { get; set; }
        /// <summary>
        /// These two ids are nullable, while the other Guid ids read as Guid.Empty when unset.
        /// </summary>
        public Guid? RegistrationRequestGuid { get; set; }
        public Guid UserId { get; set; }
        public Guid? RegistrationOfficeGuid { get; set; }
        public List<Api.Out.PoaAddingResult> PoaAddingResult { get; set; }
    }
}
