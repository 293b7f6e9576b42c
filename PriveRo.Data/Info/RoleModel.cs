/*
 * Shapes role data for output. RoleOwnerModel pairs an owner status with a count and keeps its
 * participant list out of JSON. RoleInfoModel flattens a Role to its id, name and right ids.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PriveRo.Data.Info
{
    public class RoleOwnerModel
    {
        public RoleOwnerStatus RoleOwnerStatus { get; set; }
        [JsonIgnore]
        public IList<Participant> Participants { get; set; }

        public int Count  { get; set; }
    }
    public class RoleInfoModel
    {
        public Guid RoleGuid { get; set; }
        public string Name { get; set; }
        public List<RightOption> Rights { get; set; }


        public RoleInfoModel()
        {
        }

        public RoleInfoModel(Role role)
        {
            RoleGuid = role.RoleGuid;
            Name = role.Name;
            // role.Rights must not be null; each entry contributes only its RightId.
            Rights = role.Rights.Select(b => b.RightId).ToList();
        }
    }
}
