/*
 * Checks rules that need no database: the Mapper's registration lookups, the comma-joined Roles
 * column of an Identity, and the check in the UserName setter.
 */
using System;
using ConceptualModels;
using Framework;
using Xunit;

namespace Backend.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Private nested types serve as keys so that these registrations cannot clash with the
        /// program's own in the shared Mapper.Instance.
        /// </summary>
        private interface IRulesModel { }
        private interface IRulesManager { }
        private class RulesManager { }

        [Fact]
        public void MapperFindsWhatAddInfoRegisteredKeepsTheFirstAndRefusesAnEmptySetName()
        {
            Mapper.Instance.AddInfo(typeof(IRulesModel), typeof(IRulesManager), typeof(RulesManager), "RulesSet");
            // This second registration for the same interfaces is ignored: lookups still give
            // RulesManager and RulesSet.
            Mapper.Instance.AddInfo(typeof(IRulesModel), typeof(IRulesManager), typeof(object), "OtherSet");

            Assert.Equal(typeof(RulesManager), Mapper.Instance.FindManagerType(typeof(IRulesManager)));
            Assert.Equal("RulesSet", Mapper.Instance.FindEntitySetName(typeof(IRulesModel)));
            Assert.Null(Mapper.Instance.FindManagerType(typeof(RulesTests)));
            Assert.Throws<ArgumentNullException>(() =>
                Mapper.Instance.AddInfo(typeof(RulesTests), typeof(IRulesManager), typeof(RulesManager), ""));
        }

        [Fact]
        public void RolesAddedToANewIdentityAreWrittenBackAsIds()
        {
            // Changes made through the IIdentity list rewrite the Roles string property as ids
            // joined in list order: 3 then 5 give "3,5", and removing index 0 leaves "5".
            var identity = new Models.Identity();
            ((IIdentity)identity).Roles.Add(Models.Role.CreateRole(3, "a"));
            ((IIdentity)identity).Roles.Add(Models.Role.CreateRole(5, "b"));
            Assert.Equal("3,5", identity.Roles);

            ((IIdentity)identity).Roles.RemoveAt(0);
            Assert.Equal("5", identity.Roles);
        }

        [Fact]
        public void UserNameRefusesAnEmptyName()
        {
            IUser user = new Models.User();
            // An empty name throws and keeps the earlier value, an empty string for a new User.
            Assert.Throws<ArgumentNullException>(() => user.UserName = "");
            Assert.Equal(string.Empty, user.UserName);
        }
    }
}
