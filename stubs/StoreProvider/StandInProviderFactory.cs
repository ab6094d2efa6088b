// Stand-in for the SQL Server store provider of the old Entity Framework (System.Data.SqlClient),
// which PostgreSQL has none of: connections, commands and parameters are handed on to Npgsql.
using System;
using System.Data.Common;
using System.Reflection;
using Npgsql;

namespace StoreProvider
{
    public sealed class StandInProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly StandInProviderFactory Instance = new StandInProviderFactory();

        /// <summary>
        /// Entity Framework resolves this factory before it loads the model, so the schemas that
        /// Mono's System.Data.Entity.dll lacks are answered from here from then on.
        /// </summary>
        static StandInProviderFactory()
        {
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
            {
                Assembly assembly = typeof(StandInProviderFactory).Assembly;
                return assembly.GetManifestResourceInfo(args.Name) != null ? assembly : null;
            };
        }

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new StandInCommand(new NpgsqlCommand());
        }

        public override DbParameter CreateParameter()
        {
            // Gives an NpgsqlParameter, where SqlClientFactory gives a SqlParameter.
            return new NpgsqlParameter();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(System.Data.Common.DbProviderServices) ? StandInProviderServices.Instance : null;
        }
    }
}
