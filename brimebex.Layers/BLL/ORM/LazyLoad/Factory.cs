/*
 * Builds the lazy-loading reference objects that models expose for their related models. Both
 * methods check every argument for null and wrap a key accessor in an EntityProxy; they differ
 * only in the accessor. Create uses a ReferenceIndex, which reads the key from the owning model
 * and can write a referenced model's key back into it. CreateForeignModel uses a
 * ForeignModelIndex, which only reads the key.
 */
using brimebex.Layers.BLL.ORM.Models;
using System;
using System.Linq.Expressions;

namespace brimebex.Layers.BLL.ORM.LazyLoad
{
    public static class Factory
    {
        /// <summary>
        /// Example: for an order model with o =&gt; o.CustomerId and a customer model with c =&gt;
        /// c.Id, the proxy reads CustomerId from the order and loads the customer whose Id matches.
        /// SetValue(customer) copies customer.Id into order.CustomerId.
        /// </summary>
        public static IEntityRef<TRefModel, TRefIndex> Create<TModel, TRefModel, TRefIndex>(
            Func<ILoader<TRefModel, TRefIndex>> loaderFactory,
            TModel model,
            Expression<Func<TModel, TRefIndex>> referenceIndexExpression,
            Expression<Func<TRefModel, TRefIndex>> indexExpression)
            where TModel : ModelBase
            where TRefModel : ModelBase
        {
            if (loaderFactory == null || model == null || referenceIndexExpression == null || indexExpression == null)
            {
                throw new ArgumentNullException();
            }
            var referenceIndex = new ReferenceIndex<TModel, TRefModel, TRefIndex>(model, referenceIndexExpression, indexExpression);
            return new EntityProxy<TModel, TRefModel, TRefIndex>(model, indexExpression, referenceIndex, loaderFactory);
        }
        /// <summary>
        /// referenceIndexExpression must be a plain member access, and indexExpression is used here
        /// only to pick the loader.
        /// </summary>
        public static IEntityRef<TForieignModel, TIndex> CreateForeignModel<TModel, TForieignModel, TIndex>(
            Func<ILoader<TForieignModel, TIndex>> loaderFactory,
            TModel model,
            Expression<Func<TModel, TIndex>> referenceIndexExpression,
            Expression<Func<TForieignModel, TIndex>> indexExpression)
            where TModel : ModelBase
            where TForieignModel : ModelBase
        {
            if (loaderFactory == null || model == null || referenceIndexExpression == null || indexExpression == null)
            {
                throw new ArgumentNullException();
            }
            var referenceIndex = new ForeignModelIndex<TModel, TForieignModel, TIndex>(model, referenceIndexExpression);
            return new EntityProxy<TModel, TForieignModel, TIndex>(model, indexExpression, referenceIndex, loaderFactory);
        }
    }
}
