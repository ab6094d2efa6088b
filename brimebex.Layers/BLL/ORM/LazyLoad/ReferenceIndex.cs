/*
 * Reads and writes the key with which one model points at another. The key is read from the owning
 * model through referenceIndexExpression. When a referenced model is assigned, its key is taken
 * through indexExpression and written back into the owning model with Reflactor.SetValue. Whether
 * a null key is allowed comes from the declared type of the owning model's key property, unless it
 * is set internally. That rule decides whether assigning null clears the key or throws.
 */
using brimebex.Common;
using brimebex.Layers.BLL.ORM.Models;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace brimebex.Layers.BLL.ORM.LazyLoad
{
    internal class ReferenceIndex<TModel, TRefModel, TRefIndex>:
        IReferenceIndex<TRefModel, TRefIndex>
        where TModel : ModelBase
        where TRefModel : ModelBase
    {
        private TModel _model;
        private Expression<Func<TModel, TRefIndex>> _referenceIndexExpression;
        private Expression<Func<TRefModel, TRefIndex>> _indexExpression;
        public ReferenceIndex(TModel model, Expression<Func<TModel, TRefIndex>> referenceIndexExpression, Expression<Func<TRefModel, TRefIndex>> indexExpression)
        {
            if (model == null || indexExpression == null || referenceIndexExpression == null)
            {
                throw new ArgumentException("model");
            }
            // The reference side must be a bare member access so that ReferenceIndexProperty can
            // read its member.
            if (referenceIndexExpression.Body.NodeType != ExpressionType.MemberAccess)
            {
                throw new ArgumentException("referenceIndexExpression");
            }
            // The referenced side may also be wrapped in one conversion, as in c => (int?)c.Id
            // when TRefIndex is int? but the property is int. Anything else throws
            // ArgumentException.
            var expBody = indexExpression.Body;
            switch (expBody.NodeType)
            {
                case ExpressionType.MemberAccess:
                    break;
                case ExpressionType.Convert:
                    var unaryExp = expBody as UnaryExpression;
                    if (unaryExp.Operand.NodeType != ExpressionType.MemberAccess)
                    {
                        throw new ArgumentException("indexExpression");
                    }
                    break;
                default:
                    throw new ArgumentException("indexExpression");
            }
            _model = model;
            _indexExpression = indexExpression;
            _referenceIndexExpression = referenceIndexExpression;
        }
        private PropertyInfo ReferenceIndexProperty
        {
            get
            {
                // Yields null when the member is a field rather than a property.
                return (_referenceIndexExpression.Body as MemberExpression).Member as PropertyInfo;
            }
        }
        public void SetValue(TRefModel model)
        {
            // Assigning null clears the key to default(TRefIndex) when the key is nullable, for
            // example null for an int? key. For a non-nullable key it throws
            // ArgumentNullException.
            if (model == null)
            {
                if (!IsNullable)
                {
                    throw new ArgumentNullException();
                }
                IndexValue = default(TRefIndex);
                return;
            }
            // Otherwise the referenced model's key is read through indexExpression and stored on
            // the owning model.
            IndexValue = _indexExpression.Compile()(model);
        }
        public TRefIndex IndexValue
        {
            get
            {
                return this._referenceIndexExpression.Compile()(_model);
            }
            private set
            {
                // For a non-nullable value-type TRefIndex this comparison is always false, so only
                // reference types or empty Nullable values can trip this check.
                if (value == null && !IsNullable)
                {
                    throw new ArgumentNullException();
                }
                Reflactor.SetValue(_model, _referenceIndexExpression, value);
            }
        }
        private bool? _isNullable;
        public bool IsNullable
        {
            get 
            {
                // Computed once and cached. A string or any generic type such as int? counts as
                // nullable, so Guid? gives true, while int and every other non-generic type,
                // classes included, give false. The internal setter overrides the cached result.
                if (_isNullable == null)
                {
                    var type = ReferenceIndexProperty.PropertyType;
                    if (type == typeof(string) || type.IsGenericType)
                        _isNullable = true;
                    else
                        _isNullable = false;
                }
                return _isNullable.Value;
            }
            internal set
            {
                _isNullable = value;
            }
        }

        object IReferenceIndex.IndexValue
        {
            get { return this.IndexValue; }
        }
        public void SetValue(ModelBase model)
        {
            // A model that is not a TRefModel becomes null here and is then handled as clearing
            // the key.
            this.SetValue(model as TRefModel);
        }

        public object Model
        {
            get { return _model; }
        }

        public string IndexName
        {
            get { return ReferenceIndexProperty.Name; }
        }
    }
}
