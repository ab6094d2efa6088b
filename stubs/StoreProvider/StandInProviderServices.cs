// Stand-in store provider: Entity Framework's provider services over PostgreSQL.
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Xml;

namespace StoreProvider
{
    internal sealed class StandInProviderServices : DbProviderServices
    {
        internal static readonly StandInProviderServices Instance = new StandInProviderServices();

        private static readonly StandInProviderManifest Manifest = new StandInProviderManifest(XmlReader.Create(
            typeof(StandInProviderServices).Assembly.GetManifestResourceStream("StoreProvider.ProviderManifest.xml")));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return CreateCommandDefinition(new StandInCommand(SqlGenerator.Generate(providerManifest, commandTree)));
        }

        /// <summary>
        /// The connection is ignored and the token is always "15". GetDbProviderManifest also
        /// ignores the token.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Manifest;
        }
    }
}
