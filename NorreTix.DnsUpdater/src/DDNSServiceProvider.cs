/*
 * Pairs a provider id and display name with the API object serving it.
 */
using System;

namespace NorreTix.DnsUpdater
{
    internal class DDNSServiceProvider
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DDNSApiBase ServiceProviderApi { get; set; }
    }
}
