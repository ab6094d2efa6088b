/*
 * Links an owning model's index property to the key of the model it refers to. The constructor
 * takes one expression that reads the index off the owning model and one that reads the matching
 * key off the referenced model, and rejects any other shape than a member access; the second may
 * also be a member access wrapped in a conversion. SetValue copies the referenced model's key into
 * the owner's property, or writes the default when the model is null and the property may hold
 * null. IndexValue reads it back by evaluating the owner-side expression, and IsNullable and
 * IndexName both come from the property that expression names.
 */
#region

using System;
using System.Linq.Expressions;
using System.Reflection;
using brimebex.Common;
using brimebex.Layers.BLL.OPM.Models;

#endregion

namespace brimebex.Layers.BLL.OPM.LazyLoad
{
    /// <summary>
    /// Class ReferenceIndex.
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    /// <typeparam name="TRefModel"></typeparam>
    /// <typeparam name="TRefIndex"></typeparam>
    internal class ReferenceIndex<TModel, TRefModel, TRefIndex> : IReferenceIndex<TRefModel, TRefIndex>
        where TModel : ModelBase
        where TRefModel : ModelBase
    {
        private readonly TModel _model;
        /// <summary>
        /// Must have a member-access body, because ReferenceIndexProperty casts that body to
        /// MemberExpression.
        /// </summary>
        private readonly Expression<Func<TModel, TRefIndex>> _referenceIndexExpression;
        private readonly Expression<Func<TRefModel, TRefIndex>> _indexExpression;
        private bool? _isNullable;
        public ReferenceIndex(TModel model, Expression<Func<TModel, TRefIndex>> referenceIndexExpression,
                              Expression<Func<TRefModel, TRefIndex>> indexExpression)
        {
            if (model == null || indexExpression == null || referenceIndexExpression == null)
            {
                throw new ArgumentException("model");
            }

            if (referenceIndexExpression.Body.NodeType != ExpressionType.MemberAccess)
            {
                throw new ArgumentException("referenceIndexExpression");
            }
            Expression ex = indexExpression.Body;
            switch (ex.NodeType)
            {
                case ExpressionType.MemberAccess:
                    break;
                // Accepts forms such as m => (int?)m.Id, where the member access is wrapped in a
                // Convert node because the property type differs from TRefIndex.
                case ExpressionType.Convert:
                    var convertExpression = ex as UnaryExpression;
                    if (convertExpression.Operand.NodeType != ExpressionType.MemberAccess)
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
            get { return (_referenceIndexExpression.Body as MemberExpression).Member as PropertyInfo; }
        }

        #region Implementation of IReferenceIndex

        // 设置 引用模型 对象
        public void SetValue(TRefModel model)
        {
            if (model == null)
            {
                // A non-nullable index property cannot hold null, so the null model is rejected
                // instead of written.
                if (IsNullable == false)
                {
                    throw new ArgumentNullException();
                }
                IndexValue = default(TRefIndex);
                return;
            }
            // The expression is compiled again on each call; the key it returns is written through
            // the private IndexValue setter.
            IndexValue = _indexExpression.Compile().Invoke(model);
        }

        public TRefIndex IndexValue
        {
            // Compiled on every read, so the value always reflects the owner's current property
            // value.
            get { return _referenceIndexExpression.Compile().Invoke(_model); }
            private set
            {
                if (value == null && IsNullable == false)
                {
                    throw new ArgumentNullException();
                }
                brimebex.Common.Reflactor.SetValue(_model, _referenceIndexExpression as LambdaExpression, value);
            }
        }
        public bool IsNullable
        {
            get
            {
                if (_isNullable.HasValue == false)
                {
                    Type type = ReferenceIndexProperty.PropertyType;
                    // Example: string and int? (Nullable<int> is a generic type) count as
                    // nullable, while int does not; the answer is cached in _isNullable after the
                    // first read.
                    if (type == typeof (string) || type.IsGenericType)
                    {
                        _isNullable = true;
                    }
                    else
                    {
                        _isNullable = false;
                    }
                }
                return _isNullable.Value;
            }
            // A value set here overrides the type-based rule for all later reads.
            internal set { _isNullable = value; }
        }

        #endregion

        #region Implementation of IReferenceIndex

        // 引用模型 对象 和 设置新值的 delegate
        object IReferenceIndex.IndexValue
        {
            get { return IndexValue; }
        }

        public void SetValue(ModelBase model)
        {
            // A model of another type becomes null through as, so it takes the null branch: the
            // index is cleared when nullable, otherwise ArgumentNullException is thrown.
            SetValue(model as TRefModel);
        }

        public object Model
        {
            get { return _model; }
        }
        public string IndexName
        {
            get { return ReferenceIndexProperty.Name; }
        }
        #endregion
    }
}
