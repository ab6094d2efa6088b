/*
 * Provides generic data access for a concrete entity TModel, handed to callers through its
 * interface TIModel, over an Entity Framework ObjectContext given at construction. Every query
 * starts from the entity set name that Mapper registered for TIModel, wrapped in brackets as
 * Entity SQL. Inserts and deletes are only buffered in that context, and Save commits them,
 * reporting the outcome in a Result instead of throwing. Dispose does not dispose the context.
 */
using System;
using System.Collections.Generic;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using brimebex.Common;

namespace Framework
{
    public abstract class ManagerBase<TModel, TIModel, TKey> : IManager<TIModel, TKey>
        where TModel : class, TIModel, new()
        where TIModel : class, IModel<TKey>
    {
        private ObjectContext _context;

        protected ManagerBase(ObjectContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            _context = context;
        }

        /// <summary>
        /// The key selector orders paged results and tells GetByKey which property to match. An
        /// override must stay a plain property access such as model =&gt; model.Code, because
        /// GetByKey reads its body as a MemberExpression.
        /// </summary>
        protected virtual Expression<Func<TModel, TKey>> KeyExpression 
        { 
            get 
            {
                return model => model.Id;
            } 
        }

        /// <summary>
        /// This is null when Mapper.AddInfo was never called for TIModel, so registration must
        /// happen before any query or insert.
        /// </summary>
        protected virtual string EntitySetName
        {
            get 
            {
                return Mapper.Instance.FindEntitySetName(typeof(TIModel));
            }
        }

        protected string QueryString
        {
            get {
                // For example, the entity set "Orders" gives "[Orders]", the Entity SQL text that
                // Query hands to CreateQuery.
                return string.Format("[{0}]", EntitySetName);
            }
        }

        protected ObjectQuery<TModel> Query
        {
            // Each access builds a new query, and OfType narrows the results to TModel.
            get { return _context.CreateQuery<TModel>(QueryString).OfType<TModel>(); }
        }

        protected ObjectContext Context
        {
            get { return _context; }
        }

        public virtual TIModel New()
        {
            return new TModel();
        }

        public virtual TIModel[] GetAll()
        {
   
            TModel[] models = this.Query.ToArray();
            return ToConceptualModels(models);
        }

        public virtual TIModel[] GetAll(PagerInfo pi)
        {
           
            // The key ordering is applied before JumpToPage so that page contents follow key
            // order.
            var  models = this.Query.OrderBy(KeyExpression).JumpToPage(pi).ToArray();
            return ToConceptualModels(models);
        }

        public virtual TIModel GetByKey(TKey key)
        {
            // GetByKey builds model => model.<key property> == key by hand from the property named
            // in KeyExpression. For example, key 5 with the default selector gives model =>
            // model.Id == 5. It returns null when no row matches.
            var parameter = Expression.Parameter(typeof(TModel), "model");
            var property = ((KeyExpression.Body as MemberExpression).Member as PropertyInfo);
            var member = Expression.Property(parameter, property);
            var equal = Expression.Equal(member, Expression.Constant(key));
            var condition = Expression.Lambda<Func<TModel, bool>>(equal, parameter);
            return Query.FirstOrDefault(condition);
        }

        public void InsertOnSave(TIModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            // The object is added under the mapped entity set name, and nothing reaches the
            // database until Save.
            _context.AddObject(EntitySetName, model);
        }

        public void DeleteOnSave(TIModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            // The model must already be tracked by this context, for example loaded through its
            // queries, or DeleteObject throws.
            _context.DeleteObject(model);
        }

        public Result Save()
        {
            Result result = new Result();
            try
            {
                // SaveChanges returns the number of objects written, and that count is stored as
                // StatusCode. On any exception only Message is set, and Success is not assigned.
                var count = _context.SaveChanges();
                result.StatusCode = count;
                result.Success = true;
            }
            catch(Exception ex)
            {
                result.Message = ex.Message;
            }

            return result;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This is a hook for subclasses; the base class releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
           
        }

        protected TIModel[] ToConceptualModels(IEnumerable<TModel> models)
        {
            // This works because TModel implements TIModel, so each element is simply upcast.
            return models.ToArray<TIModel>();
        }
    }
}
