namespace Models
{
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.EntityClient;
    
    public partial class TestEntities : ObjectContext
    {
        #region 构造函数
        public TestEntities()
            : base("name=TestEntities", "TestEntities")
        {
        }
    
        public TestEntities(string connectionString)
            : base(connectionString, "TestEntities")
        {
        }
    
        public TestEntities(EntityConnection connection)
            : base(connection, "TestEntities")
        {
        }

        #endregion

        #region ObjectSet 属性
    
        public ObjectQuery<Article> ArticleSet
        {
            get
            {
                if ((_ArticleSet == null))
                {
                    _ArticleSet = base.CreateQuery<Article>("[ArticleSet]");
                }
                return _ArticleSet;
            }
        }
        private ObjectQuery<Article> _ArticleSet;
    
        public ObjectQuery<Identity> IdentitySet
        {
            get
            {
                if ((_IdentitySet == null))
                {
                    _IdentitySet = base.CreateQuery<Identity>("[IdentitySet]");
                }
                return _IdentitySet;
            }
        }
        private ObjectQuery<Identity> _IdentitySet;
    
        public ObjectQuery<Role> RoleSet
        {
            get
            {
                if ((_RoleSet == null))
                {
                    _RoleSet = base.CreateQuery<Role>("[RoleSet]");
                }
                return _RoleSet;
            }
        }
        private ObjectQuery<Role> _RoleSet;

        #endregion
        #region AddTo 方法
    
        /// <summary>
        /// Deprecated Method for adding a new object to the ArticleSet EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToArticleSet(Article article)
        {
            base.AddObject("ArticleSet", article);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the IdentitySet EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToIdentitySet(Identity identity)
        {
            base.AddObject("IdentitySet", identity);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the RoleSet EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToRoleSet(Role role)
        {
            base.AddObject("RoleSet", role);
        }

        #endregion

        #region Function Imports
        public ObjectResult<Role> ExecuteSqlProxyFunction(string sql)
        {
            ObjectParameter sqlParameter;
            if ((sql != null))
            {
                sqlParameter = new ObjectParameter("Sql", sql);
            }
            else
            {
                sqlParameter = new ObjectParameter("Sql", typeof(string));
            }
            return base.ExecuteFunction<Role>("ExecuteSqlProxyFunction", sqlParameter);
        }
    
        public ObjectResult<Role> GetRolesByIds(string ids)
        {
            ObjectParameter idsParameter;
            if ((ids != null))
            {
                idsParameter = new ObjectParameter("ids", ids);
            }
            else
            {
                idsParameter = new ObjectParameter("ids", typeof(string));
            }
            return base.ExecuteFunction<Role>("GetRolesByIds", idsParameter);
        }

        #endregion
    }
}
