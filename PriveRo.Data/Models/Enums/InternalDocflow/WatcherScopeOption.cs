/*
 * Six watcher scopes; OnlyMe holds the default value 0.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum WatcherScopeOption
    {
        OnlyMe,
        All,
        Custom,
        Archive,
        Denied,
        Responsible,
    }
}
