/*
 * Hand-run checks of the OPM contracts using Assert. MainProcess must be called first: it stores
 * the factory in a static field that each check reads, then runs the children-collection check on
 * the singleton instance. Each check takes the session context from the factory and pulls pooled
 * managers from it.
 */
using System;
using brimebex.Common;
using System.Linq;
using APIDesign.OPM;

namespace APIDesign.OPM
{
    public class Test
    {
        private static Test Instance = new Test();
        /// <summary>
        /// Null until MainProcess assigns it, so a check run earlier fails on this field.
        /// </summary>
        private static IModelContextFactory ContextFactory=null;

        private Test() { }


        public static void MainProcess( IModelContextFactory contextFactory )
        {
            ContextFactory = contextFactory;
            Instance.Test_ChildrenCollection();
        }

        /// <summary>
        /// 测试子父对象集合属性的访问
        /// </summary>
        private void Test_ChildrenCollection()
        {
            IModelContext context = ContextFactory.FindSessionContext();

            IChildManager childManager = context.PooledManager<IChildManager>();
            IParentManager parentManager = context.PooledManager<IParentManager>();

            // First() throws when the parent manager returns no models, so these checks need at
            // least one parent in the data.
            IParent parent = parentManager.GetAll().First();

            // Loads the same parent's children a second way, through the child manager, so the
            // assert can compare it with the Children property.
            var children2 = childManager.GetByParent( parent.Key );

            Assert.IsTrue( parent.Children.MembersEqual( children2 ) );
        }

        /// <summary>
        /// 测试上下文
        /// </summary>
        private void Test_FindManager()
        {
            IModelContext context1 = ContextFactory.FindSessionContext();

            IModelContext context2 = ContextFactory.FindSessionContext();

            // 同一跨会话环境
            Assert.IsTrue( context1 == context2 );

            // A second request on the same context must yield this very object, checked by
            // reference below.
            IChildManager childManager1 = context1.PooledManager<IChildManager>();

            // 同一个跨会话环境
            IChildManager childManager11 = context1.PooledManager<IChildManager>();


            // 验证：相同管理器&不跨会话--返回地址必须要相同
            Assert.IsTrue( childManager1 == childManager11 );
        }

        /// <summary>
        /// 测试父子关系
        /// </summary>
        private void Test_ParentChildrenRelation()
        {
            IModelContext context = ContextFactory.FindSessionContext();

            IChildManager childManager = context.PooledManager<IChildManager>();
            IParentManager parentManager = context.PooledManager<IParentManager>();

            IParent parent = parentManager.GetAll().First();

            IChild child = childManager.New();

            // Only ParentKey is set and nothing is saved, yet both sides are expected to link:
            // Parent resolves to the loaded parent and Children contains the child.
            child.ParentKey = parent.Key;

            Assert.IsTrue( child.Parent == parent );

            Assert.IsTrue( parent.Children.Contains( child ) );
        }

        private void Test_()
        {
        }
    }

}
