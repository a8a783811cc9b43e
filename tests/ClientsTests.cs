/*
 * Checks the Clients table API against the in-memory OData server that TableServiceFixture runs on
 * loopback port 10012. Most tests first make a table of their own through NewTable and then use
 * fresh ProfileDataSource instances without naming a table. They therefore rely on
 * InitializeTables, given a setting and a name, making that table the one later sources work on.
 * Because every table name is new, rows from other tests never show up in a test's reads.
 */
using System;
using System.Linq;
using Clients;
using StandInServer;
using Xunit;

namespace Tests
{
    public sealed class TableServiceFixture : IDisposable
    {
        /// <summary>
        /// xUnit makes one fixture for the whole class, so the server and its in-memory tables live
        /// from the first test to the last.
        /// </summary>
        private readonly ODataServer server = new ODataServer("http://127.0.0.1:10012/");

        public TableServiceFixture()
        {
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }
    }

    // AzureTableInitialization keeps its settings process-wide, so these tests run one at a time.
    public class ClientsTests : IClassFixture<TableServiceFixture>
    {
        private const string Setting = "DataConnectionString";

        private static string NewTable()
        {
            // Format N gives 32 hex digits without dashes, and the leading T makes the name start
            // with a letter, as Azure table names must.
            var table = "T" + Guid.NewGuid().ToString("N");
            Assert.True(AzureTableInitialization.InitializeTables(Setting, table));
            return table;
        }

        private static ProfileDataModel NewProfile(string partitionKey, string clientName)
        {
            return new ProfileDataModel(partitionKey, Guid.NewGuid().ToString())
            {
                ClientName = clientName,
                CertExpireDate = DateTime.Now,
                DateOpened = DateTime.Now,
                DateClosed = DateTime.Now
            };
        }

        [Fact]
        public void InitializeTablesCreatesATableThatIsListedAndCanBeDeleted()
        {
            var table = NewTable();
            Assert.Contains(table, AzureTableInitialization.GetListOfAzureTables());

            Assert.True(AzureTableInitialization.DeleteAzureTable(table));
            Assert.DoesNotContain(table, AzureTableInitialization.GetListOfAzureTables());
            // A table that is already gone gives false rather than an exception.
            Assert.False(AzureTableInitialization.DeleteAzureTable(table));
        }

        [Fact]
        public void CreatedProfilesAreReadAllByPartitionAndByBothKeys()
        {
            NewTable();
            var source = new ProfileDataSource(true);
            var first = NewProfile("A", "First");
            source.Create(first);
            source.Create(NewProfile("B", "Second"));

            // OrderBy keeps the check independent of the order in which the feed returns rows.
            Assert.Equal(new[] { "First", "Second" }, source.Read().Select(p => p.ClientName).OrderBy(n => n));
            Assert.Equal(new[] { "First" }, source.Read("A").Select(p => p.ClientName));
            var read = source.Read("A", first.RowKey);
            Assert.Equal("First", read.ClientName);
            // Timestamp is set by the table service, not by the test, so a nonzero value shows the
            // row was read back from the store.
            Assert.NotEqual(default(DateTime), read.Timestamp);
        }

        [Fact]
        public void UpdateChangesTheStoredProfile()
        {
            NewTable();
            var profile = NewProfile("A", "Before");
            new ProfileDataSource(true).Create(profile);

            profile.ClientName = "After";
            new ProfileDataSource(true).Update(profile);

            Assert.Equal("After", new ProfileDataSource(true).Read("A", profile.RowKey).ClientName);
        }

        [Fact]
        public void DeleteRemovesOnlyThatProfile()
        {
            NewTable();
            var gone = NewProfile("A", "Gone");
            new ProfileDataSource(true).Create(gone);
            new ProfileDataSource(true).Create(NewProfile("A", "Kept"));

            new ProfileDataSource(true).Delete(gone);

            Assert.Equal(new[] { "Kept" }, new ProfileDataSource(true).Read().Select(p => p.ClientName));
        }

        [Fact]
        public void InitializeTablesIsFalseWithoutATableNameOrConnectionSetting()
        {
            Assert.False(AzureTableInitialization.InitializeTables(Setting, ""));
            Assert.False(AzureTableInitialization.InitializeTables("", "Table"));
            Assert.False(AzureTableInitialization.InitializeTables());
            Assert.False(AzureTableInitialization.InitializeTables("NoSuchSetting", "Table"));
        }

        [Fact]
        public void ReadByBothKeysGivesNullForAMissingProfile()
        {
            NewTable();
            Assert.Null(new ProfileDataSource(true).Read("A", "missing"));
        }

        [Fact]
        public void CreatingTheSameKeysTwiceThrows()
        {
            NewTable();
            var profile = NewProfile("A", "Twice");
            new ProfileDataSource(true).Create(profile);

            // A second insert with the same partition and row key is refused with 409 Conflict;
            // Assert.Single shows the first row survived.
            Assert.ThrowsAny<Exception>(() => new ProfileDataSource(true).Create(profile));
            Assert.Single(new ProfileDataSource(true).Read());
        }

        [Fact]
        public void ReadingATableThatWasNotCreatedFails()
        {
            // Only the defaults point at the new name and no table is created, so the server
            // answers 404; ToList makes the query run inside the assertion.
            AzureTableInitialization.SetAzureTableContextDefaults(Setting, "T" + Guid.NewGuid().ToString("N"));
            var source = new ProfileDataSource(true);

            Assert.ThrowsAny<Exception>(() => source.Read().ToList());
        }
    }
}
