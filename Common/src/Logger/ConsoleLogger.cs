/*
 * Writes each message that passes the base filter to System.Diagnostics debug output as name, tab,
 * level and message.
 */
namespace Common.Logger
{
    public class ConsoleLogger : AbstractLogger
    {
        public ConsoleLogger(string name) : base(name)
        {

        }

        public override void Dispose()
        {
        }

        protected override void DoLog(Contract.Logger.LogLevel logLevel, string log)
        {
            System.Diagnostics.Debug.WriteLine(Name + "\t" + logLevel + ": " + log);
        }
    }
}
