/*
 * Extends the personal-info form model with a required login and password, checked by the Login
 * and Password attributes. The constructors copy email and person data through the base
 * constructor.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.BaseTypes;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class PersonRegistrationModel : PersonalInfoModel
    {
        public PersonRegistrationModel()
        {
        }
        public PersonRegistrationModel(string login, string email, Person person) : base(email, person)
        {
            Login = login;
        }
        public PersonRegistrationModel(string email, Person person) : base(email, person)
        {
        }

        [Required]
		[Login]
		public string Login { get; set; }

		[Required]
		[Password]
		public string Password { get; set; }
	}
}
