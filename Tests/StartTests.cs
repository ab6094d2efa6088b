/*
 * Runs the program's MainProcess and checks that it stored a Common administrator whose Roles
 * column lists every role id.
 */
using System;
using ORM.EF.Client;
using Xunit;

namespace Backend.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainProcessSavesAnAdministratorHoldingEveryRole()
        {
            // The highest Id before the run, or 0 for an empty table, so that only rows added by
            // MainProcess are looked at.
            var before = Convert.ToInt32(Database.Scalar("SELECT coalesce(max(\"Id\"), 0) FROM \"Identities\""));

            Test.MainProcess();

            // Ids are joined in ascending order, for example "1,2,5", to match the saved column
            // text.
            var allRoles = (string)Database.Scalar("SELECT string_agg(\"Id\"::text, ',' ORDER BY \"Id\") FROM \"Roles\"");
            var saved = (string)Database.Scalar(string.Format(
                "SELECT \"Roles\" FROM \"Identities\" WHERE \"Kind\" = 'Administrator' AND \"Type\" = {0} AND \"Id\" > {1}",
                (int)ConceptualModels.AdministratorType.Common, before));
            Assert.Equal(allRoles, saved);
        }
    }
}
