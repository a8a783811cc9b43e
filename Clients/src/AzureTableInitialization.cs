using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;
using System.Diagnostics;

namespace Clients
{
    /// <summary>
    /// Holds the connection setting name and table name as process-wide statics, so every data
    /// source and context in the process shares the last values set here.
    /// </summary>
    public class AzureTableInitialization
    { //Used to give the profile and admin models access to these values:
        /// <summary>
        /// When this is not empty it overrides any table name passed in, both in
        /// SetAzureTableContextDefaults and in the two-argument InitializeTables.
        /// </summary>
        internal const string ProfileHardCodeTableName = "";
        internal static string AzureTableDataConnectionString;
        internal static string ProfileTableName;

        /// <summary>
        /// Invalid input is only written to debug output; the values are still stored, so a later
        /// call that uses them can fail.
        /// </summary>
        public static void SetAzureTableContextDefaults(string azureDataConnectionString, string azureTableName)
        { //Sets the default values for the azure information that is used in the ProfileDataSource class and the ProfileDataModel.
            try{
                // Assigned before the check, so a null or empty value still replaces the previous
                // good setting.
                AzureTableDataConnectionString = azureDataConnectionString;
                ProfileTableName = azureTableName;
                //mostly used for testing purposes, when a table actually exists already:
                if ("" != ProfileHardCodeTableName)
                    ProfileTableName = ProfileHardCodeTableName;
                //Make sure the connection string is valid:
                if (AzureTableDataConnectionString == null || AzureTableDataConnectionString == "" || ProfileTableName == null || ProfileTableName == "")
                {
                    // Thrown only to reach the catch below, which swallows it; callers get no
                    // exception and no return value.
                    throw new NullReferenceException("The azure DataConnectionString is missing or there is no table name given. Additionally the DataConnectionString must match your service configuration.");
                }
            }
            catch (NullReferenceException e)
            {
                // Debug.WriteLine output appears only in debug builds, so release builds get no
                // sign of the bad input.
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns false instead of throwing on any failure, so callers must check the result to
        /// know the table exists.
        /// </summary>
        public static bool InitializeTables()
        { //Used to initialize the tables in the event that the constructor is not called first.
            try{
                //To provide for the situation where the default constructor was used to make the data source:
                if (AzureTableDataConnectionString == null || AzureTableDataConnectionString == "" || ProfileTableName == null || ProfileTableName == "")
                {
                    throw new NullReferenceException("The azure DataConnectionString is missing or there is no table name given. Additionally the DataConnectionString must match your service configuration.");
                }
                // The stored value is read as the name of a configuration setting, not as a raw
                // connection string.
                CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableDataConnectionString);
                CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
                // Safe to call repeatedly; an existing table is left as is.
                tableStorage.CreateTableIfNotExist(ProfileTableName);
                return true;
            }
            catch (NullReferenceException e)
            { //Showing what happens when there is a problem.
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            catch (Exception e)
            { //Showing what happens when there is a distinct problem.
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this stores the given values first, so they stay
        /// stored even when it returns false.
        /// </summary>
        public static bool InitializeTables(string azureDataConnectionString, string azureTableName)
        { //Used to initialize the tables in the event that the constructor is not called first.
            AzureTableDataConnectionString = azureDataConnectionString;
            ProfileTableName = azureTableName;
            //mostly used for testing purposes, when a table actually exists already:
            if (ProfileHardCodeTableName != "")
                ProfileTableName = ProfileHardCodeTableName;
            try{
                //To provide for the situation where the default constructor was used to make the data source:
                if (AzureTableDataConnectionString == null || AzureTableDataConnectionString == "" || ProfileTableName == null || ProfileTableName == "")
                {
                    throw new NullReferenceException("The azure DataConnectionString is missing or there is no table name given. Additionally the DataConnectionString must match your service configuration.");
                }
                CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableDataConnectionString);
                CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
                tableStorage.CreateTableIfNotExist(ProfileTableName);
                return true;
            }
            catch (NullReferenceException e)
            { //Showing what happens when there is a null problem.
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            catch (Exception e)
            { //Showing what happens when there is a distinct problem.
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
        }


        /// <summary>
        /// Unlike InitializeTables, this does no empty check and catches nothing, so a missing
        /// setting or a storage failure reaches the caller.
        /// </summary>
        public static bool DeleteAzureTable(string azureTableName)
        { //Used to delete the table that is holding the info for sessions.
            CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableDataConnectionString);
            CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
            // False when the table did not exist.
            return tableStorage.DeleteTableIfExist(azureTableName);
        }

        /// <summary>
        /// Throws like DeleteAzureTable if the connection setting has not been set.
        /// </summary>
        public static List<string> GetListOfAzureTables()
        { //This method returns a list of the tables that are present in the linked azure table account.
            CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableDataConnectionString);
            CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
            // ToList runs the listing immediately, so storage errors surface here and not during
            // later enumeration.
            return tableStorage.ListTables().ToList();
        }
    }
}
