/*
 * Runs each manager job against the live database, creating data both through the managers and by
 * raw SQL through Database.Scalar. Names and titles carry DateTime.Now.Ticks so that reruns do not
 * clash with rows left by earlier runs. Most tests then check that the manager's tracked objects
 * and the stored rows agree, for example the Id filled in after Save or a foreign key read back.
 */
using System;
using System.Data;
using System.Linq;
using PagerInfo = brimebex.Common.PagerInfo;
using Result = brimebex.Common.Result;
using ConceptualManagers;
using ConceptualModels;
using Xunit;
using Application = Common.Application;

namespace Backend.Tests
{
    /// <summary>
    /// The managers' jobs, each through <see cref="Application.CreateManager{TIManager}"/> as the program runs them.
    /// </summary>
    public class ManagerJobsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one; the runtime
        /// executes a static constructor at most once, so repeated calls do no further work.
        /// </summary>
        public ManagerJobsTests()
        {
            Database.RegisterManagers();
        }

        /// <summary>
        /// Inserts an Identities row by SQL and returns its new Id through RETURNING. Only kind
        /// "Administrator" gets a Type value, the number of AdministratorType.normal; other kinds
        /// get NULL. The roles argument is the comma-separated id text that the Roles column holds,
        /// for example "1,2".
        /// </summary>
        private static int NewIdentityRow(string kind, string roles, string userName)
        {
            return Convert.ToInt32(Database.Scalar(string.Format(
                "INSERT INTO \"Identities\" (\"Kind\", \"Roles\", \"UserName\", \"Type\") VALUES ('{0}', '{1}', '{2}', {3}) RETURNING \"Id\"",
                kind, roles, userName, kind == "Administrator" ? ((int)AdministratorType.normal).ToString() : "NULL")));
        }

        /// <summary>
        /// Saves a new user named with the prefix plus the current ticks and asserts that the save
        /// succeeded; after Save the returned object carries the Id that callers pass to GetByKey
        /// or UserId.
        /// </summary>
        private static IUser SavedUser(string namePrefix)
        {
            var mgr = Application.Instance.CreateManager<IMgrOfIUser>();
            IUser user = mgr.New();
            user.UserName = namePrefix + DateTime.Now.Ticks;
            mgr.InsertOnSave(user);
            Assert.True(mgr.Save().Success);
            return user;
        }

        [Fact]
        public void ApplicationGivesOneManagerPerTypeOverOneContext()
        {
            var roles = Application.Instance.CreateManager<IMgrOfIRole>();
            var users = Application.Instance.CreateManager<IMgrOfIUser>();

            // Asking twice for the same interface gives the same instance, and different
            // interfaces give different managers that share one Context.
            Assert.Same(roles, Application.Instance.CreateManager<IMgrOfIRole>());
            Assert.NotSame(roles, users);
            Assert.Same(((Managers.MgrOfIRole)roles).Context, ((Managers.MgrOfIUser)users).Context);
        }

        [Fact]
        public void RolesAreReadByIdsInsertedAndDeleted()
        {
            var mgr = Application.Instance.CreateManager<IMgrOfIRole>();
            // Expects roles with Id 1 and 2 to exist already in the database.
            Assert.Equal(new[] { 1, 2 }, mgr.GetInIds(1, 2).Select(r => r.Id).OrderBy(i => i));
            // GetInIds with no ids gives every role, the same count as GetAll.
            Assert.Equal(mgr.GetAll().Length, mgr.GetInIds().Length);

            IRole role = mgr.New();
            role.Name = "Role" + DateTime.Now.Ticks;
            mgr.InsertOnSave(role);
            // After this Save, role.Id holds the database key that the SQL check below uses.
            Assert.True(mgr.Save().StatusCode > 0);
            Assert.Contains(role, mgr.GetAll());
            Assert.Equal(role.Name, Database.Scalar("SELECT \"Name\" FROM \"Roles\" WHERE \"Id\" = " + role.Id));

            // Deleting the same tracked object removes it from later GetAll results.
            mgr.DeleteOnSave(role);
            Assert.True(mgr.Save().Success);
            Assert.DoesNotContain(mgr.GetAll(), r => r.Id == role.Id);
        }

        [Fact]
        public void GetAllReturnsThePageAskedFor()
        {
            var mgr = Application.Instance.CreateManager<IMgrOfIRole>();
            var ids = mgr.GetAll().Select(r => r.Id).OrderBy(i => i).ToArray();

            // PageIndex counts from 0, so index 1 with size 1 is the second role by Id: with ids
            // [1, 2, 5] the page is [2]. At least two roles must exist, or ids[1] throws.
            var page = mgr.GetAll(new PagerInfo { PageIndex = 1, PageSize = 1 });

            Assert.Equal(new[] { ids[1] }, page.Select(r => r.Id));
        }

        [Fact]
        public void UsersAreFoundByNameAndKey()
        {
            var mgr = Application.Instance.CreateManager<IMgrOfIUser>();
            IUser user = SavedUser("user");

            // The manager hands back the very object it saved, not a copy; an unknown name gives
            // null.
            Assert.Same(user, mgr.GetByUserName(user.UserName));
            Assert.Null(mgr.GetByUserName("nobody" + DateTime.Now.Ticks));
            Assert.Same(user, mgr.GetByKey(user.Id));
        }

        [Fact]
        public void ArticlesAreSavedWithTheirUser()
        {
            IUser user = SavedUser("writer");

            var mgr = Application.Instance.CreateManager<IMgrOfIArticle>();
            IArticle byId = mgr.New();
            byId.Title = "by id";
            // One article links to its user by number and the other by object; after Save both
            // paths agree on User and UserId.
            byId.UserId = user.Id;
            mgr.InsertOnSave(byId);
            IArticle byUser = mgr.New();
            byUser.Title = "by user";
            byUser.User = user;
            mgr.InsertOnSave(byUser);

            Assert.True(mgr.Save().Success);
            Assert.Same(user, byId.User);
            Assert.Equal(user.Id, byId.UserId);
            // PostgreSQL returns count(*) as a bigint, hence 2L.
            Assert.Equal(2L, Database.Scalar("SELECT count(*) FROM \"Articles\" WHERE \"UserId\" = " + user.Id));
            Assert.Equal(2, mgr.GetAll().Count(a => a.User == user));
            // Not set yet, or set in the database and not loaded.
            Assert.Equal(0, mgr.New().UserId);
            // This user and the article below are written by SQL only, so the context has loaded
            // neither before GetAll reads them.
            int otherUserId = NewIdentityRow("User", "", "absent" + DateTime.Now.Ticks);
            string title = "unloaded" + DateTime.Now.Ticks;
            Database.Scalar("INSERT INTO \"Articles\" (\"Title\", \"Content\", \"UserId\") VALUES ('" + title + "', '', " + otherUserId + ")");
            Assert.Equal(otherUserId, mgr.GetAll().Single(a => a.Title == title).UserId);
        }

        [Fact]
        public void IdentitiesAreReadAsTheirOwnClassesWithTheRolesTheirColumnNames()
        {
            // Kind chooses the class that each row is read as; Roles "1,2" becomes role objects
            // which this database names Administrators and Users.
            int identityId = NewIdentityRow("Identity", "2", "");
            int userId = NewIdentityRow("User", "", "reader" + DateTime.Now.Ticks);
            int administratorId = NewIdentityRow("Administrator", "1,2", "chief" + DateTime.Now.Ticks);

            var identities = Application.Instance.CreateManager<IMgrOfIIdentity>().GetAll();

            Assert.IsType<Models.Identity>(identities.Single(i => i.Id == identityId));
            Assert.IsType<Models.User>(identities.Single(i => i.Id == userId));
            var administrator = identities.Single(i => i.Id == administratorId);
            Assert.Equal(AdministratorType.normal, ((IAdministrator)administrator).Type);
            Assert.Equal(new[] { "Administrators", "Users" }, administrator.Roles.Select(r => r.Name).OrderBy(n => n));
        }

        [Fact]
        public void ASaveTheDatabaseRefusesReportsWhy()
        {
            int userId = NewIdentityRow("User", "", "author" + DateTime.Now.Ticks);
            // The article still references the user, so the database refuses the delete; Save
            // reports this as a failed Result with a message rather than throwing, and the row
            // stays.
            Database.Scalar("INSERT INTO \"Articles\" (\"Title\", \"Content\", \"UserId\") VALUES ('kept', '', " + userId + ")");
            var mgr = Application.Instance.CreateManager<IMgrOfIUser>();
            IUser user = mgr.GetByKey(userId);

            mgr.DeleteOnSave(user);
            Result result = mgr.Save();

            Assert.False(result.Success);
            Assert.False(string.IsNullOrEmpty(result.Message));
            Assert.Equal(1L, Database.Scalar("SELECT count(*) FROM \"Identities\" WHERE \"Id\" = " + userId));
            // The program goes on: the refused delete is taken back and the next round trip works.
            ((Managers.MgrOfIUser)mgr).Context.ObjectStateManager.ChangeObjectState(user, EntityState.Unchanged);
            // After the reset nothing is pending, so this Save succeeds and the user is still
            // found under its key.
            Assert.True(mgr.Save().Success);
            Assert.Same(user, mgr.GetByKey(userId));
        }
    }
}
