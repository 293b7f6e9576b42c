/*
 * Four export selections; UnreadInbox holds the default value 0.
 */
namespace PriveRo.Data.Models.Api.Out
{
    public enum ExportPackagesType
    {
        UnreadInbox,
        UnsignedOutbox,
        AllInboxAndOutbox,
        UnreadOutbox
    }
}
