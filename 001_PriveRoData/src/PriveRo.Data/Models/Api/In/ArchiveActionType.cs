namespace PriveRo.Data.Api.In
{
    public enum ArchiveActionType
    {
        In,
        Out
    }
}
