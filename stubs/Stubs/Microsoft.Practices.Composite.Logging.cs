// Stand-in for Prism 2's logging (Microsoft.Practices.Composite.Logging): the logger interface,
// its category and priority, and a logger that writes to a text writer.
using System;
using System.Globalization;
using System.IO;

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

    /// <summary>Writes each message as one line to a text writer (the console by default).</summary>
    public partial class TextLogger : ILoggerFacade, IDisposable
    {
        private readonly TextWriter _writer;

        public TextLogger() : this(Console.Out) { }

        public TextLogger(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            _writer = writer;
        }

        public void Log(string message, Category category, Priority priority)
        {
            _writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{1}: {2}. Priority: {3}. Timestamp:{0:u}.",
                DateTime.Now, category.ToString().ToUpper(CultureInfo.InvariantCulture), message, priority));
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
