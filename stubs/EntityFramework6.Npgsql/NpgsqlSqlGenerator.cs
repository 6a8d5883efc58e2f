// Stand-in for the SQL generator of the Entity Framework 6 provider for PostgreSQL, which is not
// served. Every relational node of a command tree becomes one SELECT whose columns are the leaf
// members of its element type (nested rows flattened as outer_inner); inputs are sub-selects
// aliased by their binding variable. Constants other than booleans and integers are sent as
// parameters.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using NpgsqlTypes;

namespace Npgsql
{
    internal sealed class NpgsqlSqlGenerator
    {
        private readonly NpgsqlCommand _command;
        private readonly Dictionary<string, string> _varAlias = new Dictionary<string, string>();
        private int _aliasCount, _paramCount;

        public NpgsqlSqlGenerator(NpgsqlCommand command)
        {
            _command = command;
        }

        public void Generate(DbCommandTree tree)
        {
            foreach (var p in tree.Parameters)
                _command.Parameters.Add(new NpgsqlParameter(p.Key, DbTypeOf(p.Value)));

            if (tree is DbQueryCommandTree query)
                _command.CommandText = Select(query.Query);
            else if (tree is DbInsertCommandTree insert)
            {
                var set = insert.SetClauses.Cast<DbSetClause>().ToList();
                _command.CommandText = "INSERT INTO " + Table((DbScanExpression)insert.Target.Expression) + " AS " + Q(insert.Target.VariableName)
                    + (set.Count == 0 ? " DEFAULT VALUES" :
                        " (" + string.Join(", ", set.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name))) + ") VALUES ("
                        + string.Join(", ", set.Select(s => Scalar(s.Value))) + ")")
                    + Returning(insert.Returning);
            }
            else if (tree is DbUpdateCommandTree update)
            {
                var set = update.SetClauses.Cast<DbSetClause>().ToList();
                if (set.Count == 0)
                    throw new NotSupportedException("An update without set clauses is not supported.");
                _command.CommandText = "UPDATE " + Table((DbScanExpression)update.Target.Expression) + " AS " + Q(update.Target.VariableName)
                    + " SET " + string.Join(", ", set.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name) + " = " + Scalar(s.Value)))
                    + " WHERE " + Scalar(update.Predicate) + Returning(update.Returning);
            }
            else if (tree is DbDeleteCommandTree delete)
                _command.CommandText = "DELETE FROM " + Table((DbScanExpression)delete.Target.Expression) + " AS " + Q(delete.Target.VariableName)
                    + " WHERE " + Scalar(delete.Predicate);
            else
                throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported.");
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + Projection(returning);
        }

        // ---- relational expressions: each gives a complete SELECT ----

        private string Select(DbExpression e)
        {
            switch (e)
            {
                case DbScanExpression scan:
                    var alias = NewAlias();
                    return "SELECT " + Columns(alias, ElementType(scan)) + " FROM " + Table(scan) + " AS " + Q(alias);
                case DbFilterExpression filter:
                    return "SELECT " + Columns(filter.Input) + " FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbProjectExpression project:
                    return "SELECT " + Projection(project.Projection) + " FROM " + From(project.Input);
                case DbSortExpression sort:
                    return "SELECT " + Columns(sort.Input) + " FROM " + From(sort.Input) + OrderBy(sort.SortOrder);
                case DbSkipExpression skip:
                    return "SELECT " + Columns(skip.Input) + " FROM " + From(skip.Input) + OrderBy(skip.SortOrder) + " OFFSET " + Scalar(skip.Count);
                case DbLimitExpression limit:
                    if (limit.Argument is DbSortExpression || limit.Argument is DbSkipExpression)
                        return Select(limit.Argument) + " LIMIT " + Scalar(limit.Limit);
                    return "SELECT * FROM (" + Select(limit.Argument) + ") AS " + Q(NewAlias()) + " LIMIT " + Scalar(limit.Limit);
                case DbDistinctExpression distinct:
                    return "SELECT DISTINCT * FROM (" + Select(distinct.Argument) + ") AS " + Q(NewAlias());
                case DbJoinExpression join:
                    var kind = join.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                        : join.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                    return "SELECT " + Members(join.Left) + ", " + Members(join.Right) + " FROM " + From(join.Left) + kind + From(join.Right)
                        + " ON " + Scalar(join.JoinCondition);
                case DbCrossJoinExpression cross:
                    return "SELECT " + string.Join(", ", cross.Inputs.Select(Members)) + " FROM " + string.Join(" CROSS JOIN ", cross.Inputs.Select(From));
                case DbApplyExpression apply:
                    var applied = "LATERAL (" + Select(apply.Apply.Expression) + ") AS " + Q(apply.Apply.VariableName);
                    return "SELECT " + Members(apply.Input) + ", " + Members(apply.Apply) + " FROM " + From(apply.Input)
                        + (apply.ExpressionKind == DbExpressionKind.CrossApply ? " CROSS JOIN " + applied : " LEFT OUTER JOIN " + applied + " ON TRUE");
                case DbGroupByExpression group:
                    return GroupBy(group);
                case DbUnionAllExpression union:
                    return "(" + Select(union.Left) + ") UNION ALL (" + Select(union.Right) + ")";
                case DbIntersectExpression intersect:
                    return "(" + Select(intersect.Left) + ") INTERSECT (" + Select(intersect.Right) + ")";
                case DbExceptExpression except:
                    return "(" + Select(except.Left) + ") EXCEPT (" + Select(except.Right) + ")";
                case DbNewInstanceExpression rows when rows.ResultType.EdmType is CollectionType:
                    // A literal collection, e.g. the single-row table under a scalar aggregate.
                    return string.Join(" UNION ALL ", rows.Arguments.Select(row => "SELECT " + Projection(row)));
                default:
                    throw new NotSupportedException("Relational expression " + e.ExpressionKind + " is not supported.");
            }
        }

        private string GroupBy(DbGroupByExpression group)
        {
            var input = group.Input;
            _varAlias[input.GroupVariableName] = input.VariableName;
            var row = (RowType)ElementType(group);
            var items = new List<string>();
            int i = 0;
            foreach (var key in group.Keys)
                items.Add(Scalar(key) + " AS " + Q(row.Properties[i++].Name));
            foreach (var aggregate in group.Aggregates)
                items.Add(Aggregate(aggregate) + " AS " + Q(row.Properties[i++].Name));
            var from = input.Expression is DbScanExpression scan ? Table(scan) : "(" + Select(input.Expression) + ")";
            var keys = group.Keys.Where(k => !(k is DbConstantExpression)).Select(Scalar).ToList();
            return "SELECT " + string.Join(", ", items) + " FROM " + from + " AS " + Q(input.VariableName)
                + (keys.Count > 0 ? " GROUP BY " + string.Join(", ", keys) : "");
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var fa = aggregate as DbFunctionAggregate;
            if (fa == null)
                throw new NotSupportedException("Aggregate " + aggregate.GetType().Name + " is not supported.");
            var arg = fa.Arguments.Count == 0 || (fa.Arguments[0] is DbConstantExpression && !fa.Distinct) ? "*" : Scalar(fa.Arguments[0]);
            var distinct = fa.Distinct ? "DISTINCT " : "";
            var cast = " AS " + TypeName(fa.ResultType) + ")";
            switch (fa.Function.Name)
            {
                case "Count": return "CAST(COUNT(" + distinct + arg + ")" + cast;
                case "BigCount": return "COUNT(" + distinct + arg + ")";
                case "Sum": return "CAST(SUM(" + distinct + arg + ")" + cast;
                case "Avg": return "CAST(AVG(" + distinct + arg + ")" + cast;
                case "Max": return "MAX(" + distinct + arg + ")";
                case "Min": return "MIN(" + distinct + arg + ")";
                default: throw new NotSupportedException("Aggregate function " + fa.Function.Name + " is not supported.");
            }
        }

        private string From(DbExpressionBinding binding)
        {
            if (binding.Expression is DbScanExpression scan)
                return Table(scan) + " AS " + Q(binding.VariableName);
            return "(" + Select(binding.Expression) + ") AS " + Q(binding.VariableName);
        }

        private string OrderBy(IList<DbSortClause> keys)
        {
            return keys.Count == 0 ? "" : " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        /// <summary>The columns of a binding's element type, passed through under their own names.</summary>
        private string Columns(DbExpressionBinding binding)
        {
            return Columns(binding.VariableName, binding.VariableType.EdmType);
        }

        /// <summary>The columns of a binding as members of a join row, named variable_column.</summary>
        private string Members(DbExpressionBinding binding)
        {
            return string.Join(", ", Leaves(binding.VariableType.EdmType).Select(path =>
                Column(binding.VariableName, path) + " AS " + Q(Name(new[] { binding.VariableName }.Concat(path).ToArray()))));
        }

        private string Columns(string alias, EdmType type)
        {
            return string.Join(", ", Leaves(type).Select(path => Column(alias, path) + " AS " + Q(Name(path))));
        }

        /// <summary>The leaf members of a projection, named by their paths.</summary>
        private string Projection(DbExpression projection)
        {
            return string.Join(", ", Leaves(projection.ResultType.EdmType).Select(path => ValueAt(projection, path, 0) + " AS " + Q(Name(path))));
        }

        private string ValueAt(DbExpression e, string[] path, int index)
        {
            if (index == path.Length)
                return Scalar(e);
            switch (e)
            {
                case DbNewInstanceExpression instance:
                    var members = ((StructuralType)instance.ResultType.EdmType).Members;
                    return ValueAt(instance.Arguments[members.IndexOf(members[path[index]])], path, index + 1);
                case DbNullExpression _:
                    return "NULL";
                case DbCaseExpression c:
                    var sql = "CASE";
                    for (int i = 0; i < c.When.Count; i++)
                        sql += " WHEN " + Scalar(c.When[i]) + " THEN " + ValueAt(c.Then[i], path, index);
                    return sql + " ELSE " + ValueAt(c.Else, path, index) + " END";
                default:
                    var names = new List<string>();
                    var root = PropertyRoot(e, names);
                    if (root is DbVariableReferenceExpression v)
                        return Column(v.VariableName, names.Concat(path.Skip(index)).ToArray());
                    if (root == e)
                        throw new NotSupportedException("Member access on " + e.ExpressionKind + " is not supported.");
                    return ValueAt(root, names.Concat(path.Skip(index)).ToArray(), 0);
            }
        }

        private static DbExpression PropertyRoot(DbExpression e, List<string> names)
        {
            while (e is DbPropertyExpression p)
            {
                names.Insert(0, p.Property.Name);
                e = p.Instance;
            }
            return e;
        }

        private string Column(string variable, string[] path)
        {
            string alias;
            if (!_varAlias.TryGetValue(variable, out alias))
                alias = variable;
            return Q(alias) + "." + Q(Name(path));
        }

        private static string Name(string[] path)
        {
            return path.Length == 0 ? "X" : string.Join("_", path);
        }

        private static List<string[]> Leaves(EdmType type)
        {
            var leaves = new List<string[]>();
            AddLeaves(type is CollectionType ct ? ct.TypeUsage.EdmType : type, new string[0], leaves);
            return leaves;
        }

        private static void AddLeaves(EdmType type, string[] prefix, List<string[]> leaves)
        {
            if (type is StructuralType structural)
            {
                foreach (var p in structural.Members.OfType<EdmProperty>())
                    AddLeaves(p.TypeUsage.EdmType, prefix.Concat(new[] { p.Name }).ToArray(), leaves);
            }
            else
                leaves.Add(prefix);
        }

        private static EdmType ElementType(DbExpression e)
        {
            return ((CollectionType)e.ResultType.EdmType).TypeUsage.EdmType;
        }

        private static string Table(DbScanExpression scan)
        {
            var set = scan.Target;
            var table = set.Table ?? set.Name;
            // "dbo" is Entity Framework's default schema: the connection's search path decides.
            return string.IsNullOrEmpty(set.Schema) || set.Schema == "dbo" ? Q(table) : Q(set.Schema) + "." + Q(table);
        }

        // ---- scalar expressions ----

        private string Scalar(DbExpression e)
        {
            switch (e)
            {
                case DbConstantExpression c:
                    return Constant(c);
                case DbNullExpression n:
                    return "CAST(NULL AS " + TypeName(n.ResultType) + ")";
                case DbParameterReferenceExpression p:
                    return "@" + p.ParameterName;
                case DbPropertyExpression _:
                case DbVariableReferenceExpression _:
                    var names = new List<string>();
                    var root = PropertyRoot(e, names);
                    if (root is DbVariableReferenceExpression v)
                        return Column(v.VariableName, names.ToArray());
                    return ValueAt(root, names.ToArray(), 0);
                case DbComparisonExpression cmp:
                    return "(" + Scalar(cmp.Left) + ComparisonOperator(cmp.ExpressionKind) + Scalar(cmp.Right) + ")";
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbLikeExpression like:
                    return "(" + Scalar(like.Argument) + " LIKE " + Scalar(like.Pattern)
                        + (like.Escape is DbNullExpression ? "" : " ESCAPE " + Scalar(like.Escape)) + ")";
                case DbArithmeticExpression a:
                    if (a.ExpressionKind == DbExpressionKind.UnaryMinus)
                        return "(-" + Scalar(a.Arguments[0]) + ")";
                    return "(" + Scalar(a.Arguments[0]) + ArithmeticOperator(a.ExpressionKind) + Scalar(a.Arguments[1]) + ")";
                case DbCaseExpression c:
                    var sql = "CASE";
                    for (int i = 0; i < c.When.Count; i++)
                        sql += " WHEN " + Scalar(c.When[i]) + " THEN " + Scalar(c.Then[i]);
                    return sql + " ELSE " + Scalar(c.Else) + " END";
                case DbCastExpression cast:
                    return "CAST(" + Scalar(cast.Argument) + " AS " + TypeName(cast.ResultType) + ")";
                case DbInExpression inList:
                    return inList.List.Count == 0 ? "FALSE" : "(" + Scalar(inList.Item) + " IN (" + string.Join(", ", inList.List.Select(Scalar)) + "))";
                case DbFunctionExpression f:
                    return Function(f);
                case DbIsEmptyExpression empty:
                    return "(NOT EXISTS (" + Select(empty.Argument) + "))";
                case DbElementExpression element:
                    return "(" + Select(element.Argument) + ")";
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported.");
            }
        }

        private static string ComparisonOperator(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Equals: return " = ";
                case DbExpressionKind.NotEquals: return " <> ";
                case DbExpressionKind.LessThan: return " < ";
                case DbExpressionKind.LessThanOrEquals: return " <= ";
                case DbExpressionKind.GreaterThan: return " > ";
                default: return " >= ";
            }
        }

        private static string ArithmeticOperator(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Plus: return " + ";
                case DbExpressionKind.Minus: return " - ";
                case DbExpressionKind.Multiply: return " * ";
                case DbExpressionKind.Divide: return " / ";
                default: return " % ";
            }
        }

        private string Function(DbFunctionExpression f)
        {
            var a = f.Arguments.Select(Scalar).ToList();
            switch (f.Function.Name)
            {
                case "ToLower": return "lower(" + a[0] + ")";
                case "ToUpper": return "upper(" + a[0] + ")";
                case "Trim": return "btrim(" + a[0] + ")";
                case "LTrim": return "ltrim(" + a[0] + ")";
                case "RTrim": return "rtrim(" + a[0] + ")";
                case "Length": return "CAST(char_length(" + a[0] + ") AS int4)";
                case "Contains": return "(strpos(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(strpos(" + a[0] + ", " + a[1] + ") = 1)";
                case "EndsWith": return "(right(" + a[0] + ", char_length(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "CAST(strpos(" + a[1] + ", " + a[0] + ") AS int4)";
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Substring": return "substr(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Replace": return "replace(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Left": return "left(" + a[0] + ", " + a[1] + ")";
                case "Right": return "right(" + a[0] + ", " + a[1] + ")";
                case "Year": case "Month": case "Day": case "Hour": case "Minute":
                    return "CAST(date_part('" + f.Function.Name.ToLowerInvariant() + "', " + a[0] + ") AS int4)";
                case "Second": return "CAST(floor(date_part('second', " + a[0] + ")) AS int4)";
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "TruncateTime": return "date_trunc('day', " + a[0] + ")";
                case "AddDays": return "(" + a[0] + " + " + a[1] + " * INTERVAL '1 day')";
                case "AddHours": return "(" + a[0] + " + " + a[1] + " * INTERVAL '1 hour')";
                case "AddMinutes": return "(" + a[0] + " + " + a[1] + " * INTERVAL '1 minute')";
                case "NewGuid": return "gen_random_uuid()";
                case "Abs": return "abs(" + a[0] + ")";
                case "Floor": return "floor(" + a[0] + ")";
                case "Ceiling": return "ceil(" + a[0] + ")";
                case "Round": return "round(" + string.Join(", ", a) + ")";
                // Canonical functions that are not listed above throw in this stub, such as
                // AddYears and AddMonths. The real provider translates those date functions into
                // PostgreSQL.
                default: throw new NotSupportedException("Function " + f.Function.FullName + " is not supported.");
            }
        }

        private string Constant(DbConstantExpression c)
        {
            var value = c.Value;
            switch (((PrimitiveType)c.ResultType.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean:
                    return (bool)value ? "TRUE" : "FALSE";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16:
                case PrimitiveTypeKind.Int32:
                case PrimitiveTypeKind.Int64:
                    return "CAST(" + Convert.ToString(value, CultureInfo.InvariantCulture) + " AS " + TypeName(c.ResultType) + ")";
            }
            var name = "p__c" + _paramCount++;
            _command.Parameters.Add(new NpgsqlParameter(name, DbTypeOf(c.ResultType)) { Value = value });
            return "@" + name;
        }

        private static string TypeName(TypeUsage type)
        {
            return NpgsqlProviderManifest.StoreTypeName(((PrimitiveType)type.EdmType).PrimitiveTypeKind);
        }

        private static NpgsqlDbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return NpgsqlDbType.Boolean;
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return NpgsqlDbType.Smallint;
                case PrimitiveTypeKind.Int32: return NpgsqlDbType.Integer;
                case PrimitiveTypeKind.Int64: return NpgsqlDbType.Bigint;
                case PrimitiveTypeKind.Single: return NpgsqlDbType.Real;
                case PrimitiveTypeKind.Double: return NpgsqlDbType.Double;
                case PrimitiveTypeKind.Decimal: return NpgsqlDbType.Numeric;
                case PrimitiveTypeKind.Guid: return NpgsqlDbType.Uuid;
                case PrimitiveTypeKind.Binary: return NpgsqlDbType.Bytea;
                case PrimitiveTypeKind.DateTime: return NpgsqlDbType.Timestamp;
                case PrimitiveTypeKind.DateTimeOffset: return NpgsqlDbType.TimestampTz;
                case PrimitiveTypeKind.Time: return NpgsqlDbType.Interval;
                default: return NpgsqlDbType.Text;
            }
        }

        private string NewAlias()
        {
            return "t" + _aliasCount++;
        }

        private static string Q(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
