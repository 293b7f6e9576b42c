/*
 * Cancel actions Create, Accept and Decline, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Api.In
{
    public enum CancelType
    {
        Create = 1,
        Accept = 2,
        Decline = 3
    }
}
