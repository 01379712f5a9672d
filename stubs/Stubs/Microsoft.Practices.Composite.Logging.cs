// Stand-in for Prism 2's logging contract (Microsoft.Practices.Composite.Logging).
namespace Microsoft.Practices.Composite.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public partial interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
