// Stand-in for the Windows Azure SDK 1.x storage account types (Microsoft.WindowsAzure), which no
// registry serves: only the members that the Clients library calls.
using System;
using System.Configuration;
using Microsoft.WindowsAzure.StorageClient;

namespace Microsoft.WindowsAzure
{
    /// <summary>
    /// The credentials that go with an account. The local table service asks for none, so requests
    /// are sent unsigned.
    /// </summary>
    public class StorageCredentials
    {
    }

    public class CloudStorageAccount
    {
        /// <summary>The table endpoint of the local storage emulator.</summary>
        public const string DevelopmentTableEndpoint = "http://127.0.0.1:10002/devstoreaccount1";

        private CloudStorageAccount(Uri tableEndpoint)
        {
            TableEndpoint = tableEndpoint;
            Credentials = new StorageCredentials();
        }

        public Uri TableEndpoint { get; private set; }

        public StorageCredentials Credentials { get; private set; }

        /// <summary>
        /// Reads the named setting from the program's configuration file (appSettings) and parses
        /// it as a connection string: "UseDevelopmentStorage=true" for the local emulator, or
        /// "TableEndpoint=address".
        /// </summary>
        public static CloudStorageAccount FromConfigurationSetting(string settingName)
        {
            var connectionString = ConfigurationManager.AppSettings[settingName];
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException("No configuration setting named '" + settingName + "' was found.");
            return Parse(connectionString);
        }

        public static CloudStorageAccount Parse(string connectionString)
        {
            string endpoint = null;
            foreach (var part in connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split(new[] { '=' }, 2);
                var name = pair[0].Trim();
                var value = pair.Length > 1 ? pair[1].Trim() : "";
                if (name.Equals("UseDevelopmentStorage", StringComparison.OrdinalIgnoreCase) && value.Equals("true", StringComparison.OrdinalIgnoreCase))
                    endpoint = DevelopmentTableEndpoint;
                else if (name.Equals("TableEndpoint", StringComparison.OrdinalIgnoreCase))
                    endpoint = value;
            }
            if (endpoint == null)
                throw new FormatException("The connection string names no table endpoint.");
            return new CloudStorageAccount(new Uri(endpoint));
        }

        public CloudTableClient CreateCloudTableClient()
        {
            return new CloudTableClient(TableEndpoint, Credentials);
        }
    }
}
