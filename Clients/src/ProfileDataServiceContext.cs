using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace Clients
{
    // This is the basic data layer for the sessions.
    public class ProfileDataServiceContext : TableServiceContext, IAzureSettings
    { //The _profileDataServiceContext is a ProfileDataServiceContext, which in turn extends the TableServiceContext:
        /// <summary>
        /// The address is the account's table endpoint; credentials come from the same account.
        /// </summary>
        public ProfileDataServiceContext(string baseAddress, StorageCredentials credentials)
            : base(baseAddress, credentials)
        {
            // A lookup by both keys of a row that is not there gives null instead of an error.
            this.IgnoreResourceNotFoundException = true;
        }

        //Used to handle requirements from IAzureSettings
        public string AzureTableDataConnectionString
        {
            // Reads and writes the shared static, so setting this on one context changes it for
            // every context and data source.
            get{return AzureTableInitialization.AzureTableDataConnectionString;}
            set{AzureTableInitialization.AzureTableDataConnectionString = value;}
        }
        public string ProfileTableName
        {
            get { return AzureTableInitialization.ProfileTableName; }
            set { AzureTableInitialization.ProfileTableName = value; }
        }

        //These are the exposed table related properties of the session data service context class:
        public IQueryable<ProfileDataModel> ProfileTable
        {
            // The table name is read on every access, so a changed ProfileTableName redirects
            // later queries.
            get { return this.CreateQuery<ProfileDataModel>(AzureTableInitialization.ProfileTableName); }
        }
    }
}
