// Stand-in store provider: PostgreSQL SQL from the command trees that the program's jobs produce.
// Every relational node becomes a sub-select named after its binding variable; constants and the
// tree's parameters are passed as parameters. A node kind it doesn't handle throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Linq;
using Npgsql;

namespace StoreProvider
{
    internal sealed class SqlGenerator
    {
        private readonly DbProviderManifest _manifest;
        private readonly NpgsqlCommand _command = new NpgsqlCommand();

        private SqlGenerator(DbProviderManifest manifest)
        {
            _manifest = manifest;
        }

        public static NpgsqlCommand Generate(DbProviderManifest manifest, DbCommandTree tree)
        {
            var generator = new SqlGenerator(manifest);
            foreach (var parameter in tree.Parameters)
            {
                generator._command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
            }
            generator._command.CommandText = generator.Statement(tree);
            return generator._command;
        }

        private string Statement(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null)
                return Relational(query.Query);

            var insert = tree as DbInsertCommandTree;
            if (insert != null)
            {
                var sets = insert.SetClauses.Cast<DbSetClause>().ToList();
                return string.Format("INSERT INTO {0} AS {1} ({2}) VALUES ({3}){4}",
                    Table(insert.Target), Quote(insert.Target.VariableName),
                    string.Join(", ", sets.Select(s => Column(s.Property))),
                    string.Join(", ", sets.Select(s => Scalar(s.Value))),
                    Returning(insert.Returning));
            }

            var update = tree as DbUpdateCommandTree;
            if (update != null)
            {
                return string.Format("UPDATE {0} AS {1} SET {2} WHERE {3}{4}",
                    Table(update.Target), Quote(update.Target.VariableName),
                    string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(s => Column(s.Property) + " = " + Scalar(s.Value))),
                    Scalar(update.Predicate), Returning(update.Returning));
            }

            var delete = tree as DbDeleteCommandTree;
            if (delete != null)
            {
                return string.Format("DELETE FROM {0} AS {1} WHERE {2}",
                    Table(delete.Target), Quote(delete.Target.VariableName), Scalar(delete.Predicate));
            }

            throw new NotSupportedException(tree.GetType().Name);
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? string.Empty : " RETURNING " + Columns((DbNewInstanceExpression)returning);
        }

        /// <summary>
        /// Only Scan, Filter, Project, Sort, Skip and Limit become SQL. Joins, grouping, unions,
        /// distinct and every other relational kind throw NotSupportedException.
        /// </summary>
        private string Relational(DbExpression expression)
        {
            switch (expression.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table((DbScanExpression)expression);
                case DbExpressionKind.Filter:
                    var filter = (DbFilterExpression)expression;
                    return string.Format("SELECT * FROM {0} WHERE {1}", From(filter.Input), Scalar(filter.Predicate));
                case DbExpressionKind.Project:
                    var project = (DbProjectExpression)expression;
                    var projection = project.Projection as DbNewInstanceExpression;
                    if (projection == null)
                        throw new NotSupportedException("Project of " + project.Projection.ExpressionKind);
                    return string.Format("SELECT {0} FROM {1}", Columns(projection), From(project.Input));
                case DbExpressionKind.Sort:
                    var sort = (DbSortExpression)expression;
                    return string.Format("SELECT * FROM {0} ORDER BY {1}", From(sort.Input), OrderBy(sort.SortOrder));
                case DbExpressionKind.Skip:
                    var skip = (DbSkipExpression)expression;
                    return string.Format("SELECT * FROM {0} ORDER BY {1} OFFSET {2}", From(skip.Input), OrderBy(skip.SortOrder), Scalar(skip.Count));
                case DbExpressionKind.Limit:
                    var limit = (DbLimitExpression)expression;
                    return string.Format("SELECT * FROM ({0}) AS \"Limit\" LIMIT {1}", Relational(limit.Argument), Scalar(limit.Limit));
                default:
                    throw new NotSupportedException(expression.ExpressionKind.ToString());
            }
        }

        private string From(DbExpressionBinding binding)
        {
            var source = binding.Expression.ExpressionKind == DbExpressionKind.Scan
                ? Table((DbScanExpression)binding.Expression)
                : "(" + Relational(binding.Expression) + ")";
            return source + " AS " + Quote(binding.VariableName);
        }

        private string Table(DbExpressionBinding target)
        {
            return Table((DbScanExpression)target.Expression);
        }

        private static string Table(DbScanExpression scan)
        {
            EntitySetBase set = scan.Target;
            string schema = Metadata(set, "Schema");
            return (schema == null ? string.Empty : Quote(schema) + ".") + Quote(Metadata(set, "Table") ?? set.Name);
        }

        private static string Metadata(EntitySetBase set, string name)
        {
            MetadataProperty property;
            return set.MetadataProperties.TryGetValue(name, false, out property) ? property.Value as string : null;
        }

        private string Columns(DbNewInstanceExpression row)
        {
            var properties = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(properties[i].Name)));
        }

        private string OrderBy(IEnumerable<DbSortClause> keys)
        {
            return string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        private static string Column(DbExpression property)
        {
            return Quote(((DbPropertyExpression)property).Property.Name);
        }

        /// <summary>
        /// Only the kinds listed below are translated. Function calls, arithmetic, LIKE, IN and
        /// every other expression kind throw NotSupportedException.
        /// </summary>
        private string Scalar(DbExpression expression)
        {
            switch (expression.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    var name = "p" + _command.Parameters.Count;
                    _command.Parameters.AddWithValue(name, ((DbConstantExpression)expression).Value);
                    return "@" + name;
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)expression).ParameterName;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.Property:
                    var property = (DbPropertyExpression)expression;
                    var instance = property.Instance as DbVariableReferenceExpression;
                    if (instance == null)
                        throw new NotSupportedException("Property of " + property.Instance.ExpressionKind);
                    return Quote(instance.VariableName) + "." + Quote(property.Property.Name);
                case DbExpressionKind.Equals:
                    return Binary(expression, "=");
                case DbExpressionKind.NotEquals:
                    return Binary(expression, "<>");
                case DbExpressionKind.LessThan:
                    return Binary(expression, "<");
                case DbExpressionKind.LessThanOrEquals:
                    return Binary(expression, "<=");
                case DbExpressionKind.GreaterThan:
                    return Binary(expression, ">");
                case DbExpressionKind.GreaterThanOrEquals:
                    return Binary(expression, ">=");
                case DbExpressionKind.And:
                    return Binary(expression, "AND");
                case DbExpressionKind.Or:
                    return Binary(expression, "OR");
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbNotExpression)expression).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)expression).Argument) + " IS NULL)";
                case DbExpressionKind.Cast:
                    return string.Format("CAST({0} AS {1})", Scalar(((DbCastExpression)expression).Argument), StoreTypeName(expression.ResultType));
                case DbExpressionKind.Case:
                    var @case = (DbCaseExpression)expression;
                    return "CASE" + string.Concat(@case.When.Select((w, i) => " WHEN " + Scalar(w) + " THEN " + Scalar(@case.Then[i])))
                        + " ELSE " + Scalar(@case.Else) + " END";
                default:
                    throw new NotSupportedException(expression.ExpressionKind.ToString());
            }
        }

        private string Binary(DbExpression expression, string op)
        {
            var binary = (DbBinaryExpression)expression;
            return string.Format("({0} {1} {2})", Scalar(binary.Left), op, Scalar(binary.Right));
        }

        private string StoreTypeName(TypeUsage type)
        {
            return type.EdmType.NamespaceName == "Edm" ? _manifest.GetStoreType(type).EdmType.Name : type.EdmType.Name;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Only Int32, String and Boolean parameter types get a DbType here. Any other primitive
        /// kind, and any type that is not primitive, throws NotSupportedException, so trees with
        /// other parameter types cannot become commands in this stub.
        /// </summary>
        private static DbType DbTypeOf(TypeUsage type)
        {
            var primitive = type.EdmType as PrimitiveType;
            switch (primitive == null ? PrimitiveTypeKind.Binary : primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32:
                    return DbType.Int32;
                case PrimitiveTypeKind.String:
                    return DbType.String;
                case PrimitiveTypeKind.Boolean:
                    return DbType.Boolean;
                default:
                    throw new NotSupportedException("Parameter of type " + type.EdmType.Name);
            }
        }
    }
}
