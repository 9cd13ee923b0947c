/*
 * Holds one process-wide DnsUpdater instance that any code can read or replace through
 * CurrentUpdater.
 */
namespace NorreTix.DnsUpdater
{
    internal static class App
    {
        static DnsUpdater m_updater;

        public static DnsUpdater CurrentUpdater
        {
            get
            {
                return m_updater;
            }

            set
            {
                m_updater = value;
            }
        }
    }
}
