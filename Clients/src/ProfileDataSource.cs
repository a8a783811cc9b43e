using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.StorageClient;

namespace Clients
{
    // This is the basic data layer for the sessions in this project.
    // This allows all the basic CRUD operations on the azure table.
    public class ProfileDataSource
    {
        // You have to edit the model in the ProfileDataModel.cs file...
        // It should just have properties that you would use that are not in some base class
        // that is inherited by the ProfileDataModel.

        //Contains the session context for the associated session data source model:
        private readonly ProfileDataServiceContext _profileDataServiceContext;


        #region -----Primary Constructors-----

        [CLSCompliant(true)]
        public ProfileDataSource(bool azureTableExistsFlag)
        { //An overload for the primary constructor when the values are gotten from the azure account and the table is checked there for existence.
            // Throws if SetAzureTableContextDefaults or InitializeTables has not stored a usable
            // setting name first.
            CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableInitialization.AzureTableDataConnectionString);
            this._profileDataServiceContext = new ProfileDataServiceContext(storageAccount.TableEndpoint.ToString(), storageAccount.Credentials);
            // Passing true skips the existence check and saves a storage call; queries then fail
            // if the table is missing.
            if (azureTableExistsFlag == false)
            {
                CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
                tableStorage.CreateTableIfNotExist(AzureTableInitialization.ProfileTableName);
            }
        }

        [CLSCompliant(true)]
        public ProfileDataSource()
        { //This assumes that you have set the azure default values.
            CloudStorageAccount storageAccount = CloudStorageAccount.FromConfigurationSetting(AzureTableInitialization.AzureTableDataConnectionString);
            this._profileDataServiceContext = new ProfileDataServiceContext(storageAccount.TableEndpoint.ToString(), storageAccount.Credentials);
            CloudTableClient tableStorage = storageAccount.CreateCloudTableClient();
            tableStorage.CreateTableIfNotExist(AzureTableInitialization.ProfileTableName);
        }
        
        #endregion

        #region -----CRUD Methods-----

        /// <summary>
        /// A second record with the same partition and row key makes SaveChanges throw.
        /// </summary>
        public void Create(ProfileDataModel newItem)
        {
            this._profileDataServiceContext.AddObject(AzureTableInitialization.ProfileTableName, newItem);
            this._profileDataServiceContext.SaveChanges();
        }

        public IEnumerable<ProfileDataModel> Read()
        {
            var query = from c in _profileDataServiceContext.ProfileTable
                        select c;
            // AsTableServiceQuery makes Execute follow continuation tokens, so more than one page
            // of results is returned.
            var data = query.AsTableServiceQuery<ProfileDataModel>();
            var result = data.Execute(); //makes a roundtrip
            return result;
        }

        public IEnumerable<ProfileDataModel> Read(string partitionKey)
        { //Query with one key to specify which partition to search. Useful if there are many records.
            var query = from c in _profileDataServiceContext.ProfileTable
                        where c.PartitionKey == partitionKey
                        select c;
            var data = query.AsTableServiceQuery<ProfileDataModel>();
            var result = data.Execute(); //makes a roundtrip
            return result;
        }

        public ProfileDataModel Read(string partitionKey, string rowKey)
        {
            // A point lookup on both keys; a missing record gives null because of FirstOrDefault.
            ProfileDataModel result = (from c in _profileDataServiceContext.ProfileTable
                                        where c.PartitionKey == partitionKey && c.RowKey == rowKey
                                        select c).FirstOrDefault();
            return result;
        }

        public void Update(ProfileDataModel itemToUpdate)
        {
            // The "*" ETag overwrites whatever version is stored, so a concurrent change is lost
            // without an error.
            this._profileDataServiceContext.AttachTo(AzureTableInitialization.ProfileTableName, itemToUpdate, "*");
            // The item must not already be tracked by this context, or AttachTo throws.
            this._profileDataServiceContext.UpdateObject(itemToUpdate);
            this._profileDataServiceContext.SaveChanges(); //makes a round trip
        }

        public void Delete(ProfileDataModel itemToDelete)
        {
            // "*" deletes regardless of stored version; a record that does not exist makes
            // SaveChanges throw.
            this._profileDataServiceContext.AttachTo(AzureTableInitialization.ProfileTableName, itemToDelete, "*");
            this._profileDataServiceContext.DeleteObject(itemToDelete);
            this._profileDataServiceContext.SaveChanges(); //makes a round trip
        }

        #endregion
    }
}
