// Stand-in for the Windows Azure SDK 1.x table client (Microsoft.WindowsAzure.StorageClient), which
// no registry serves: only the members that the Clients library calls, over the OData Atom protocol
// of the table service.
using System;
using System.Collections.Generic;
using System.Data.Services.Client;
using System.Data.Services.Common;
using System.Linq;
using System.Net;

namespace Microsoft.WindowsAzure.StorageClient
{
    /// <summary>
    /// A row of a table: the partition and row keys identify it, the service sets the timestamp.
    /// </summary>
    [DataServiceKey("PartitionKey", "RowKey")]
    public abstract class TableServiceEntity
    {
        protected TableServiceEntity(string partitionKey, string rowKey)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
        }

        protected TableServiceEntity()
        {
        }

        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class TableServiceContext : DataServiceContext
    {
        public TableServiceContext(string baseAddress, StorageCredentials credentials)
            : base(new Uri(baseAddress.TrimEnd('/') + "/"))
        {
        }
    }

    /// <summary>An entry of the Tables set, which lists the tables of the account.</summary>
    [DataServiceKey("TableName")]
    public class TableServiceTable
    {
        public string TableName { get; set; }
    }

    public class CloudTableClient
    {
        private const string TablesSetName = "Tables";
        private readonly Uri baseAddress;
        private readonly StorageCredentials credentials;

        internal CloudTableClient(Uri baseAddress, StorageCredentials credentials)
        {
            this.baseAddress = baseAddress;
            this.credentials = credentials;
        }

        private TableServiceContext CreateContext()
        {
            return new TableServiceContext(baseAddress.ToString(), credentials);
        }

        /// <summary>False when the table already exists.</summary>
        public bool CreateTableIfNotExist(string tableName)
        {
            var context = CreateContext();
            context.AddObject(TablesSetName, new TableServiceTable { TableName = tableName });
            return SaveUnless(context, HttpStatusCode.Conflict);
        }

        /// <summary>False when there was no such table.</summary>
        public bool DeleteTableIfExist(string tableName)
        {
            var context = CreateContext();
            var table = new TableServiceTable { TableName = tableName };
            context.AttachTo(TablesSetName, table, "*");
            context.DeleteObject(table);
            return SaveUnless(context, HttpStatusCode.NotFound);
        }

        public IEnumerable<string> ListTables()
        {
            return CreateContext().CreateQuery<TableServiceTable>(TablesSetName).AsTableServiceQuery().Execute().Select(t => t.TableName);
        }

        /// <summary>Saves the change; false when the service answers with the given status.</summary>
        private static bool SaveUnless(DataServiceContext context, HttpStatusCode status)
        {
            try
            {
                context.SaveChanges();
                return true;
            }
            catch (DataServiceRequestException e)
            {
                var answer = e.InnerException as DataServiceClientException;
                if (answer != null && answer.StatusCode == (int)status)
                    return false;
                throw;
            }
        }
    }

    public class CloudTableQuery<TElement>
    {
        private readonly DataServiceQuery<TElement> query;

        internal CloudTableQuery(DataServiceQuery<TElement> query)
        {
            this.query = query;
        }

        /// <summary>
        /// Runs the query at once. A query of a table that does not exist fails, even on a context
        /// that ignores missing rows.
        /// </summary>
        public IEnumerable<TElement> Execute()
        {
            var response = (QueryOperationResponse<TElement>)query.Execute();
            if (response.StatusCode == (int)HttpStatusCode.NotFound)
                throw new DataServiceQueryException("The table does not exist: " + query.RequestUri, null, response);
            return response;
        }
    }

    public static class TableServiceExtensionMethods
    {
        public static CloudTableQuery<TElement> AsTableServiceQuery<TElement>(this IQueryable<TElement> query)
        {
            return new CloudTableQuery<TElement>((DataServiceQuery<TElement>)query);
        }
    }
}
