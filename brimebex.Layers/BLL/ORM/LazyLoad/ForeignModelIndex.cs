/*
 * Reads a key value off a model through a member-access expression so that EntityProxy can load
 * the related model. It accepts a referenced model in SetValue but does not change the owning
 * model, and it always reports the key as nullable.
 */
using brimebex.Layers.BLL.ORM.Models;
using System;
using System.Linq.Expressions;

namespace brimebex.Layers.BLL.ORM.LazyLoad
{
    internal class ForeignModelIndex<TModel, TForeignModel, TIndex> : IReferenceIndex<TForeignModel, TIndex>
        where TModel : ModelBase
        where TForeignModel : ModelBase
    {
        private TModel _model;
        private Expression<Func<TModel, TIndex>> _referenceIndexExpression;

        public ForeignModelIndex(TModel model, Expression<Func<TModel, TIndex>> referenceIndexExpression)
        {
            if (model == null || referenceIndexExpression == null)
            {
                throw new ArgumentNullException();
            }
            // Only a direct member access such as m => m.ParentId is accepted, because IndexName
            // casts the body to MemberExpression to get the member name.
            if (referenceIndexExpression.Body.NodeType != ExpressionType.MemberAccess)
            {
                throw new ArgumentException("referenceIndexExpression");
            }
            _model = model;
            _referenceIndexExpression = referenceIndexExpression;
        }
        public void SetValue(TForeignModel model)
        {
        }

        public TIndex IndexValue
        {
            get 
            {
                // The expression is compiled on every read, so the value always reflects the
                // model's current state, at the cost of one compile per call.
                return _referenceIndexExpression.Compile()(_model); 
            }
        }

        public object Model
        {
            get { return _model; }
        }

        public string IndexName
        {
            get { return (_referenceIndexExpression.Body as MemberExpression).Member.Name; }
        }

        object IReferenceIndex.IndexValue
        {
            get { return IndexValue; }
        }

        /// <summary>
        /// Always true, so EntityProxy.LoadModel returns null instead of calling the loader when
        /// the key is null.
        /// </summary>
        public bool IsNullable
        {
            get { return true; }
        }

        public void SetValue(ModelBase refModel)
        {
        }
    }
}
