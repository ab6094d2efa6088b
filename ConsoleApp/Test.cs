/*
 * Exercises the manager layer over the entity model through a set of test routines that check
 * outcomes with Assert. The static constructor registers each entity interface with its manager
 * interface, manager class and object set name before any manager is created, and MainProcess then
 * runs one routine. The manager-based routines get managers from
 * Application.Instance.CreateManager, create entities with New, queue them with InsertOnSave and
 * commit with Save, checking the returned result before asserting. Test_4 reads through the entity
 * context directly instead.
 */
using System;
using System.Data.Entity;
using System.Linq;
using brimebex.Common;
using Common;

namespace ORM.EF.Client
{
    using ConceptualManagers;
    using ConceptualModels;
    using Framework;
	using Managers;
	
	public static class Test
    {
        /// <summary>
        /// C# runs this before MainProcess or any other member of Test is used, so every mapping is
        /// in place before a manager is created.
        /// </summary>
        static Test()
        {
//          如果实体模型对象类的名称和对象集的名称不一致，那么需要编写代码来提供 (管理器类, 对象集) 的映射数据。
            Framework.Mapper.Instance.AddInfo<IRole, IMgrOfIRole, MgrOfIRole>("RoleSet");
            // IIdentity, IUser and IAdministrator are all registered under the same IdentitySet
            // object set name.
            Framework.Mapper.Instance.AddInfo<IIdentity, IMgrOfIIdentity, MgrOfIIdentity>("IdentitySet");
			Framework.Mapper.Instance.AddInfo<IUser, IMgrOfIUser, MgrOfIUser>("IdentitySet");
			Framework.Mapper.Instance.AddInfo<IAdministrator, IMgrOfIAdministrator, MgrOfIAdministrator>("IdentitySet");
			Framework.Mapper.Instance.AddInfo<IArticle, IMgrOfIArticle, MgrOfIArticle>("ArticleSet");
        }

        public static void MainProcess()
        {
            Test_2();
        }

        static void Test_1()
        {
            IMgrOfIRole mgr = Application.Instance.CreateManager<IMgrOfIRole>();
            int beforeCount = mgr.GetAll().Count();
            IRole obj = mgr.New();
            obj.Name = "GoodAdministrators2";
            mgr.InsertOnSave(obj);
            // A positive StatusCode counts as a committed insert. Otherwise the role count must be
            // unchanged, so 3 roles before the save stays 3.
            if (mgr.Save().StatusCode > 0)
            {
                Assert.IsTrue(mgr.GetAll().Contains(obj));
            }
            else
            {
                Assert.IsTrue(mgr.GetAll().Count() == beforeCount);
            }
        }
        
        static void Test_2()
        {
            IMgrOfIRole mgr = Application.Instance.CreateManager<IMgrOfIRole>();
            IRole[] roles = mgr.GetInIds(1, 2);
            IRole[] roles2 = mgr.GetAll();

            IMgrOfIAdministrator mgr2 = Application.Instance.CreateManager<IMgrOfIAdministrator>();
            IAdministrator obj = mgr2.New();
            obj.Type = AdministratorType.Common;
            // Appending DateTime.Now.Ticks gives each run a distinct user name.
            obj.UserName = "admin" + DateTime.Now.Ticks;
            foreach (var item in roles2)
            {
                obj.Roles.Add(item);
            }
            mgr2.InsertOnSave(obj);
            Result result = mgr2.Save();
            if (result.Success)
            {
                // Reloads the administrator by obj.Id through a separately created manager. It
                // then compares the role names joined by TextFormatter, so both the names and
                // their order must match.
                var mgr3 = Application.Instance.CreateManager<IMgrOfIAdministrator>();
                var adm = mgr3.GetByKey(obj.Id);
                string expected = TextFormatter.AggregateString(obj.Roles, (r) => r.Name);
                string actual = TextFormatter.AggregateString(adm.Roles, (r) => r.Name);
                Assert.IsTrue(expected == actual);
            }
        }

        static void Test_3()
        {
            var mgr = Application.Instance.CreateManager<IMgrOfIUser>();
            var users = mgr.GetAll();
            // Makes sure at least one user exists so that index 0 below has an element. If that
            // save fails, the routine ends.
            if (users.Length < 1)
            {
                var user = mgr.New();
                user.UserName = "testuser";
                mgr.InsertOnSave(user);
                if (!mgr.Save().Success)
                {
                    return;
                }
            }

            var firstUser = mgr.GetAll()[0];

            var mgr2 = Application.Instance.CreateManager<IMgrOfIArticle>();
            var article = mgr2.New();
            article.Title = DateTime.Now.ToString();
            // The two articles reference the same user in two ways, here by key value and below by
            // navigation property. After Save, the assertion checks that both resolve to the same
            // user Id.
            article.UserId = firstUser.Id;
            mgr2.InsertOnSave(article);

            IArticle article2 = mgr2.New();
            article2.Title = DateTime.Now.ToString();
            article2.User = firstUser;
            mgr2.InsertOnSave(article2);

            var result = mgr2.Save();
            if ( result.Success)
            {
                Assert.IsTrue(article.User.Id == article2.User.Id);
            }
        }
        
        static void Test_4()
        {
            // Goes around the managers to the context itself and checks that the first article's
            // User navigation is populated.
            using (var context = new Models.TestEntities())
            {
                var articles = context.ArticleSet.ToArray();
                Assert.IsNotNull(articles[0].User);
            }
        }
        
        static void Test_()
        {
            
        }
    }
    
    
}
