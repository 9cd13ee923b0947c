/*
 * Builds a fixed registry of six dynamic DNS providers once, when the class is first used. Each
 * provider gets a fixed Guid, a display name and a single API instance. Callers list the providers
 * through Providers or look one up by Guid with GetProvider, so every account sharing a provider
 * also shares the same API object.
 */
using System;
using System.Collections.Generic;

namespace NorreTix.DnsUpdater
{
    internal class DDNSServiceProviders
    {
        /// <summary>
        /// These ids are the keys that GetProvider matches against.
        /// </summary>
        public static Guid PROVIDERID_DYNDNS = new Guid("{C6019070-BA45-43c0-9264-23BED0F4C373}");
        public static Guid PROVIDERID_DNS_O_MATIC = new Guid("{A2101FE2-0B9D-4e54-B7C1-C99A20421BAE}");
        public static Guid PROVIDERID_NO_IP = new Guid("{595D8951-EC32-4374-A0DF-9AD3120B0106}");
        public static Guid PROVIDERID_ZONEEDIT = new Guid("{635C9C9F-37E8-4ddb-838D-035CCD7366A1}");
        public static Guid PROVIDERID_OPENDNS = new Guid("{CB7CBBDD-C86C-4de2-8EED-A731FB8DC600}");
        public static Guid PROVIDERID_TZO = new Guid("{F2D56F73-DD0B-46d3-86E9-6ECB48C3FDCD}");

        static List<DDNSServiceProvider> m_providers;

        /// <summary>
        /// Runs once before the first member access, so the list is complete before Providers or
        /// GetProvider can be read.
        /// </summary>
        static DDNSServiceProviders()
        {
            m_providers = new List<DDNSServiceProvider>();
            DDNSServiceProvider temp;

            temp = new DDNSServiceProvider()
                {
                    Id = PROVIDERID_DYNDNS,
                    Name = "DynDNS",
                    ServiceProviderApi = new DynDnsApi()
                };
            m_providers.Add(temp);

            temp = new DDNSServiceProvider()
            {
                Id = PROVIDERID_DNS_O_MATIC,
                Name = "DNS-O-Matic",
                ServiceProviderApi = new DnsOMaticApi()
            };
            m_providers.Add(temp);

            temp = new DDNSServiceProvider()
            {
                Id = PROVIDERID_NO_IP,
                Name = "No-IP",
                ServiceProviderApi = new NoIpApi()
            };
            m_providers.Add(temp);

            temp = new DDNSServiceProvider()
            {
                Id = PROVIDERID_ZONEEDIT,
                Name = "ZoneEdit",
                ServiceProviderApi = new ZoneEditApi()
            };
            m_providers.Add(temp);

            temp = new DDNSServiceProvider()
            {
                Id = PROVIDERID_OPENDNS,
                Name = "OpenDNS",
                ServiceProviderApi = new OpenDNSApi()
            };
            m_providers.Add(temp);

            temp = new DDNSServiceProvider()
            {
                Id = PROVIDERID_TZO,
                Name = "TZO.COM",
                ServiceProviderApi = new TZOApi()
            };
            m_providers.Add(temp);
        }

        /// <summary>
        /// Returns the list itself, in registration order, not a copy.
        /// </summary>
        public static IEnumerable<DDNSServiceProvider> Providers
        {
            get
            {
                return m_providers;
            }
        }

        /// <summary>
        /// Linear search by id that returns the first match. It returns null when no provider has
        /// that id, so callers must check for null.
        /// </summary>
        public static DDNSServiceProvider GetProvider(Guid id)
        {
            foreach (DDNSServiceProvider item in m_providers)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
