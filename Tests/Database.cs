using System.Configuration;
using System.Data.EntityClient;
using Npgsql;
using Xunit;

// The managers share the program's one ObjectContext, which is not for several threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Reads and writes the database beside the program, over the connection that its App.config names.
    /// </summary>
    internal static class Database
    {
        /// <summary>
        /// Keeps only the provider part of the entity connection string, so plain Npgsql commands
        /// reach the same database.
        /// </summary>
        private static readonly string ConnectionString = new EntityConnectionStringBuilder(
            ConfigurationManager.ConnectionStrings["TestEntities"].ConnectionString).ProviderConnectionString;

        public static object Scalar(string sql)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                // Returns the first column of the first row, or null when there is no row.
                return new NpgsqlCommand(sql, connection).ExecuteScalar();
            }
        }

        /// <summary>
        /// Registers the managers as the program does, in the static constructor of its Test class.
        /// </summary>
        public static void RegisterManagers()
        {
            // A static constructor runs at most once, so calling this before every test registers
            // the managers only once.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ORM.EF.Client.Test).TypeHandle);
        }
    }
}
