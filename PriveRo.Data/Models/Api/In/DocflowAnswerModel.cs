using PriveRo.Data.Models.Enums;

using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Attributes;

namespace PriveRo.Data.Models.Api.In
{
}
