/*
 * Code-behind for the Default page. RunIt fills in a sample profile record and stores it through
 * ProfileDataSource. It then reads the records back into a list, deletes each Azure table that
 * AzureTableInitialization lists, and lists the tables again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using Clients;

namespace WebRole1
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing runs on page load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        private void RunIt()
        {
            // create test client
            string clientName = "MyClientName";
            // A new GUID string per run gives each sample record its own account ID. The same
            // value goes to the constructor and to AccountID.
            string accountID = Guid.NewGuid().ToString();
            var insert = new ProfileDataModel(clientName, accountID);
            insert.AccountID = accountID;
            insert.Address = "123 Winding Road";
            insert.BankAccountNumber = "10002586489";
            insert.CertExpireDate = DateTime.Now;
            insert.CertProvider = "NetSol";
            insert.City = "Tallahassee";
            insert.ClientName = "Big Honking Company";
            insert.ContactName = "Pat Sample";
            insert.DateOpened = DateTime.Now;
            insert.DNSProvider = "NetSol";
            insert.Email = "pat.sample@company.example";
            insert.HostSystem = "Azure";
            insert.Phone = "8888888888";
            insert.RoutingABA = "123456789";
            insert.State = "FL";
            insert.Zip = "32000";
            var p = new ProfileDataSource(true);
            p.Create(insert);
            // ToList reads every record into memory before the tables are deleted below.
            List<ProfileDataModel> lstProfileDataModels = p.Read().ToList();

            foreach (ProfileDataModel entity in lstProfileDataModels)
            {
                var model = entity;
                // if you get here you have a valid instance of the entity. 
            }
            List <string> tables = Clients.AzureTableInitialization.GetListOfAzureTables();

            foreach (string _tableName in tables)
            {
                // Each name in the list fetched just above is deleted in turn.
                Clients.AzureTableInitialization.DeleteAzureTable(_tableName);
            }

            // A second listing shows which tables remain after the deletes.
            List<string> tablesAfterDelete = Clients.AzureTableInitialization.GetListOfAzureTables();

        }




    }
}
