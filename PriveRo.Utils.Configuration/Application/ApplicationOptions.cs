/*
 * Plain settings holder: an application type and one boolean switch.
 */
namespace PriveRo.Utils.Configuration.Application
{
    public class ApplicationOptions
    {
        public ApplicationType Application { get; set; }

        public bool IsAwaitingPoaCheckEnabled { get; set; }
    }
}
