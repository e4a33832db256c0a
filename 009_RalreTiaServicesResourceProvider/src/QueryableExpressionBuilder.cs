/*
 * Translates LINQ expressions over Artefact into OData query text for drive items. Lambdas
 * returning bool go through ConvertPredicate, which recurses over the tree and turns each node
 * into an operator, a function call, a property name or a literal. Other lambdas are split into
 * projected members, which are mapped to property names. Both paths use StripConvert to look
 * through casts, and both use DriveItemProperty to map a member only when DriveItem has a matching
 * property; an unmappable part makes the result null.
 */
using Microsoft.Graph;
using RalreTia.Extensions;
using RalreTia.Services.Resource.Core.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RalreTia.Services.Resource.Provider.Artefacts
{
    /// <summary>
    /// Turns artefact expressions into the OData query strings of drive items.
    /// </summary>
    public static class QueryableExpressionBuilder
    {
        /// <summary>
        /// Only these node types become OData operators; any other binary node, such as Add, makes
        /// the predicate null.
        /// </summary>
        private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            { ExpressionType.Equal, "eq" },
            { ExpressionType.NotEqual, "ne" },
            { ExpressionType.GreaterThan, "gt" },
            { ExpressionType.GreaterThanOrEqual, "ge" },
            { ExpressionType.LessThan, "lt" },
            { ExpressionType.LessThanOrEqual, "le" },
            { ExpressionType.AndAlso, "and" },
            { ExpressionType.OrElse, "or" }
        };

        /// <summary>
        /// Only one-argument instance calls are matched, so an overload such as StartsWith(value,
        /// comparison) gives null.
        /// </summary>
        private static readonly Dictionary<string, string> Functions = new Dictionary<string, string>
        {
            { nameof(string.StartsWith), "startswith" },
            { nameof(string.EndsWith), "endswith" },
            { nameof(string.Contains), "contains" }
        };

        /// <summary>
        /// A predicate (a => a.Name == "x.png") gives a $filter ("name eq 'x.png'"); a projection
        /// (a => new { a.Name, a.Content }) gives a $select list ("name,content"). Artefact members
        /// that a drive item does not have are left out of a projection; a predicate that names one,
        /// or that cannot be written in OData, gives null.
        /// </summary>
        public static string ConvertArtefactExpression<T>(Expression<Func<Artefact, T>> expression)
        {
            if (expression == null)
            {
                return null;
            }

            // Only a lambda typed Func<Artefact, bool> is a predicate; a comparison boxed into an
            // object-typed lambda takes the projection path and gives null.
            if (typeof(T) == typeof(bool))
            {
                return ConvertPredicate(expression.Body, expression.Parameters[0]);
            }

            // Example: a => new { a.Name, N = a.Name } yields a.Name twice, each maps to "name",
            // and Distinct leaves "name".
            var members = ProjectedMembers(StripConvert(expression.Body))
                .Select(m => DriveItemProperty(m, expression.Parameters[0]))
                .Where(name => name != null)
                .Distinct()
                .ToList();

            // An empty list gives null rather than an empty string.
            return members.Any() ? string.Join(",", members) : null;
        }

        private static IEnumerable<Expression> ProjectedMembers(Expression body)
        {
            switch (body)
            {
                case NewExpression created:
                    return created.Arguments.Select(StripConvert);
                case MemberInitExpression initialised:
                    return initialised.Bindings.OfType<MemberAssignment>().Select(b => StripConvert(b.Expression));
                default:
                    return new[] { body };
            }
        }

        private static string ConvertPredicate(Expression node, ParameterExpression parameter)
        {
            node = StripConvert(node);

            if (!References(node, parameter))
            {
                // A subtree free of the parameter, such as a captured variable or DateTime.Now, is
                // compiled, run once and written as a literal; any exception it throws propagates.
                return Literal(Expression.Lambda(node).Compile().DynamicInvoke());
            }

            switch (node)
            {
                case BinaryExpression binary when Operators.TryGetValue(binary.NodeType, out var op):
                    var left = ConvertPredicate(binary.Left, parameter);
                    var right = ConvertPredicate(binary.Right, parameter);
                    // One unmappable side drops the whole filter rather than giving a partial one.
                    if (left == null || right == null)
                    {
                        return null;
                    }
                    // Example: a => a.Name == "x" || a.Name == "y" gives "(name eq 'x' or name eq
                    // 'y')"; only and/or are bracketed, which keeps nesting correct.
                    return binary.NodeType == ExpressionType.AndAlso || binary.NodeType == ExpressionType.OrElse
                        ? $"({left} {op} {right})"
                        : $"{left} {op} {right}";

                case UnaryExpression unary when unary.NodeType == ExpressionType.Not:
                    var operand = ConvertPredicate(unary.Operand, parameter);
                    return operand == null ? null : $"not ({operand})";

                // Requiring call.Object excludes static methods such as string.IsNullOrEmpty; a =>
                // a.Name.StartsWith("inv") gives "startswith(name,'inv')".
                case MethodCallExpression call when call.Object != null && call.Method.DeclaringType == typeof(string)
                                                    && Functions.TryGetValue(call.Method.Name, out var function) && call.Arguments.Count == 1:
                    var target = ConvertPredicate(call.Object, parameter);
                    var argument = ConvertPredicate(call.Arguments[0], parameter);
                    return target == null || argument == null ? null : $"{function}({target},{argument})";

                case MemberExpression member:
                    return DriveItemProperty(member, parameter);

                default:
                    return null;
            }
        }

        /// <summary>
        /// The camel-cased drive item property an artefact member maps to, or null.
        /// </summary>
        private static string DriveItemProperty(Expression node, ParameterExpression parameter)
        {
            // A member counts only when it is read straight off the lambda parameter and DriveItem
            // has a public instance property with the same case-sensitive name, so members reached
            // through another member give null.
            if (node is MemberExpression member && member.Expression == parameter
                && typeof(DriveItem).GetProperty(member.Member.Name, BindingFlags.Public | BindingFlags.Instance) != null)
            {
                return member.Member.Name.ToCamelCase();
            }

            return null;
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    // Single quotes are doubled, so it's becomes 'it''s'.
                    return $"'{text.Replace("'", "''")}'";
                case bool flag:
                    return flag ? "true" : "false";
                case DateTime date:
                    // Dates are written in UTC to whole seconds and unquoted; fractions of a
                    // second are dropped.
                    return date.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                case DateTimeOffset date:
                    return date.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
                case IFormattable number:
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return $"'{value.ToString().Replace("'", "''")}'";
            }
        }

        private static bool References(Expression node, ParameterExpression parameter)
        {
            var finder = new ParameterFinder(parameter);
            finder.Visit(node);
            return finder.Found;
        }

        private static Expression StripConvert(Expression node)
        {
            // Removes casts the compiler adds, for example boxing a member to object in an
            // object-typed projection.
            while (node is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                node = unary.Operand;
            }

            return node;
        }

        private class ParameterFinder : ExpressionVisitor
        {
            private readonly ParameterExpression _parameter;

            public ParameterFinder(ParameterExpression parameter)
            {
                _parameter = parameter;
            }

            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Found stays true once set while the visitor walks the whole tree, and only this
                // lambda's own parameter object counts.
                Found |= node == _parameter;
                return node;
            }
        }
    }
}
