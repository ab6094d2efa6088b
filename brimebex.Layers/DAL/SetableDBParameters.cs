/*
 * Collects named database parameters for an UPDATE and renders the matching SET clause. Each
 * SetValue by name asks the parameter factory for a parameter and appends it, so call order sets
 * clause order and a repeated name adds a second parameter. Only name-based setting is supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using brimebex.Common;
using brimebex.Common.Data;

namespace brimebex.Layers.DAL
{
    /// <summary>
    /// 可设置的数据库行。方便进行 update 操作
    /// </summary>
    public class SetableDBParameters : ISetableRow
    {
        /// <summary>
        /// 构造 SetableDBParameters
        /// </summary>
        /// <param name="factory">Db参数工厂</param>
        public SetableDBParameters(IParameterFactory factory)
        {
            Assert.IsNotNull(factory);
            _factory = factory;
            _parameters = new List<IDbDataParameter>();
        }

        /// <summary>
        /// Sqls the set clause.
        /// </summary>
        /// <returns>比如：SET name = @name , address = @address</returns>
        public string ToSqlSetClause()
        {
            var sqlBuilder = new StringBuilder("SET ");
            foreach (var parameter in _parameters)
            {
                // A leading @ is stripped, so @name and address both render in the same form: SET
                // name = @name,address = @address.
                var parameterName = parameter.ParameterName.TrimStart('@');
                sqlBuilder.Append(parameterName);
                sqlBuilder.Append(" = @");
                sqlBuilder.Append(parameterName);
                sqlBuilder.Append(',');
            }
            // Drops the trailing comma; with no parameters it drops the space after SET instead,
            // leaving just SET.
            sqlBuilder.Remove(sqlBuilder.Length - 1, 1);
            return sqlBuilder.ToString();
        }

        /// <summary>
        /// Gets the inner params.
        /// </summary>
        /// <returns></returns>
        public IDbDataParameter[] GetInnerParams()
        {
            return _parameters.ToArray();
        }

        public void SetValue<T>(int index, T value)
        {
            throw new NotSupportedException();
        }
        public void SetValue<T>(string name, T value)
        {
            IDbDataParameter parameter = _factory.CreateParameter(name, value);
            _parameters.Add(parameter);
        }

        private readonly IList<IDbDataParameter> _parameters;
        private readonly IParameterFactory _factory;
    }
}
