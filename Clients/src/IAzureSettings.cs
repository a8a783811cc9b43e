namespace Clients
{
    //The azure values that a data service context has to expose:
    internal interface IAzureSettings
    {
        /// <summary>
        /// Implementations may share one backing value across all instances.
        /// </summary>
        string AzureTableDataConnectionString { get; set; }
        string ProfileTableName { get; set; }
    }
}
