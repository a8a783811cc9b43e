/*
 * Walks the Clients profile API once through a single table and prints each result. It sets the
 * default connection setting and table and creates the table. It then adds two profiles, reads
 * them all, by partition and by both keys, changes one city and deletes the other profile. Last,
 * it lists the tables, drops this one and lists them again. The ProfileDataSource calls rely on
 * the defaults set in the first step.
 */
using System;
using System.Linq;
using Clients;

namespace Example
{
    // What Default.aspx.cs RunIt does, step by step, printing each result.
    public static class Program
    {
        public static void Main()
        {
            AzureTableInitialization.SetAzureTableContextDefaults("DataConnectionString", "ClientTable");
            Console.WriteLine("InitializeTables: " + AzureTableInitialization.InitializeTables());

            var source = new ProfileDataSource(true);
            var first = NewProfile("MyClientName", "Big Honking Company");
            var second = NewProfile("OtherClient", "Small Company");
            source.Create(first);
            source.Create(second);
            Console.WriteLine("Created " + first.RowKey + " and " + second.RowKey);

            Console.WriteLine("Read all: " + string.Join(", ", source.Read().Select(p => p.ClientName)));
            // NewProfile puts its first argument in the partition key, so this reads the first
            // profile's partition and prints its ClientName, Big Honking Company.
            Console.WriteLine("Read partition MyClientName: " + string.Join(", ", source.Read("MyClientName").Select(p => p.ClientName)));
            Console.WriteLine("Read by both keys: " + source.Read(first.PartitionKey, first.RowKey).ClientName);

            first.City = "Tampa";
            new ProfileDataSource(true).Update(first);
            // A new source reads back what was stored, so the printed city shows whether the
            // update reached the table.
            Console.WriteLine("Updated city: " + new ProfileDataSource(true).Read(first.PartitionKey, first.RowKey).City);

            new ProfileDataSource(true).Delete(second);
            Console.WriteLine("After delete: " + string.Join(", ", new ProfileDataSource(true).Read().Select(p => p.ClientName)));

            Console.WriteLine("Tables: " + string.Join(", ", AzureTableInitialization.GetListOfAzureTables()));
            Console.WriteLine("DeleteAzureTable: " + AzureTableInitialization.DeleteAzureTable("ClientTable"));
            Console.WriteLine("Tables after delete: " + string.Join(", ", AzureTableInitialization.GetListOfAzureTables()));
        }

        private static ProfileDataModel NewProfile(string clientName, string companyName)
        {
            // The same GUID is both the row key and the AccountID, so the two always match.
            var accountID = Guid.NewGuid().ToString();
            return new ProfileDataModel(clientName, accountID)
            {
                AccountID = accountID,
                ClientName = companyName,
                Address = "123 Winding Road",
                City = "Tallahassee",
                State = "FL",
                Zip = "32000",
                CertExpireDate = DateTime.Now,
                DateOpened = DateTime.Now,
                DateClosed = DateTime.Now
            };
        }
    }
}
