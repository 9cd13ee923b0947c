/*
 * Holds one notification to process: message text, logging type, account and host names,
 * occurrence time, event, SMTP settings and WAN address.
 */
using System;

using NorreTix.DnsUpdaterShared;

namespace NorreTix.DnsUpdater
{
    class NotificationEventProcessingItem
    {
        public string MessageText { get; set; }
        public LoggingType LogType { get; set; }
        public string Account { get; set; }
        public string Host { get; set; }
        public DateTime OccurredDateTime { get; set; }
        public NotificationEvent Event { get; set; }
        public SMTPSettings SmtpSetting { get; set; }
        public string WANIP { get; set; }
    }
}
