/*
 * Turns a DocumentFiltersModel into one LINQ predicate over Docflow. It starts from an always-true
 * lambda and ANDs on one lambda for each filter that is set. The combiner rebinds both sides to a
 * fresh shared parameter, so the result is a single-parameter lambda. The nested visitor also
 * swaps member reads on constant containers for constants holding a field value.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Repository.Builders
{
    using Models = PriveRo.Data.Models;

    public class DocflowExressionFilterBuilder
    {
        public static Expression<Func<Models.Docflow.Docflow, bool>> GetExpression(DocumentFiltersModel filters)
        {
            // The always-true seed means that with no filters set, every docflow matches.
            Expression<Func<Models.Docflow.Docflow, bool>> leftExpr = d => true;
            var param = leftExpr.Parameters[0];
            // Lambdas have separate parameter objects, so both bodies are rewritten onto one new
            // parameter before being joined with AndAlso.
            Func<Expression<Func<Models.Docflow.Docflow, bool>>, Expression<Func<Models.Docflow.Docflow, bool>>, Expression<Func<Models.Docflow.Docflow, bool>>> combiner =
                (Expression<Func<Models.Docflow.Docflow, bool>> left, Expression<Func<Models.Docflow.Docflow, bool>> right) =>
                {
                    var parameter = Expression.Parameter(typeof(Models.Docflow.Docflow));

                    var leftVisitor = new ReplaceExpressionVisitor(left.Parameters[0], parameter);
                    var leftExpression = leftVisitor.Visit(left.Body);

                    var rightVisitor = new ReplaceExpressionVisitor(right.Parameters[0], parameter);
                    var rightExpression = rightVisitor.Visit(right.Body);

                    return Expression.Lambda<Func<Models.Docflow.Docflow, bool>>(Expression.AndAlso(leftExpression, rightExpression), parameter);
                };

            if (!string.IsNullOrWhiteSpace(filters.Search))
            {
                var search = filters.Search.ToLower();
                // Matches case-insensitively on the document name or the full name of either the
                // recipient's or the initiator's abonent.
                Expression<Func<Models.Docflow.Docflow, bool>> rightExpr = d => d.Name.ToLower().Contains(search) || d.Recipient.Abonent.FullName.ToLower().Contains(search) || d.Initiator.Abonent.FullName.ToLower().Contains(search);
                leftExpr = combiner(leftExpr, rightExpr);
            }

            if (!string.IsNullOrWhiteSpace(filters.Receiver))
            {
                var receiver = filters.Receiver.Trim().ToLower();
                Expression<Func<Models.Docflow.Docflow, bool>> rightExpr = d => d.Recipient.Abonent.FullName.ToLower().Contains(receiver);
                leftExpr = combiner(leftExpr, rightExpr);
            }

            if (filters.DocumentTypeIds != null)
            {
                // A document matches when its TemplateId equals any listed id, so an empty but
                // non-null list matches nothing.
                Expression<Func<Models.Docflow.Docflow, bool>> rightExpr = d => filters.DocumentTypeIds.Any(i => d.TemplateId == i);
                leftExpr = combiner(leftExpr, rightExpr);
            }

            if (filters.InternalStateIds != null)
            {
                // The null check inside the predicate lets documents without an InternalDocflow
                // simply fail this filter.
                Expression<Func<Models.Docflow.Docflow, bool>> rightExpr = d => filters.InternalStateIds.Any(i => d.InternalDocflow != null && d.InternalDocflow.StateId == i);
                leftExpr = combiner(leftExpr, rightExpr);
            }

            if (filters.StateIds != null)
            {
                Expression<Func<Models.Docflow.Docflow, bool>> rightExpr = d => filters.StateIds.Any(i => d.StateId == i);
                leftExpr = combiner(leftExpr, rightExpr);
            }

            return leftExpr;
        }

        /// <summary>
        /// Rewrites an expression tree by reference-swapping one node for another while also
        /// inlining constant-container member reads.
        /// </summary>
        private class ReplaceExpressionVisitor : ExpressionVisitor
        {
            private readonly Expression _oldValue;
            private readonly Expression _newValue;

            public ReplaceExpressionVisitor(Expression oldValue, Expression newValue)
            {
                _oldValue = oldValue;
                _newValue = newValue;
            }

            public override Expression Visit(Expression node)
            {
                // The comparison is by reference, so only the exact parameter instance from the
                // source lambda is replaced.
                if (node == _oldValue)
                    return _newValue;
                if (node != null && node.NodeType == ExpressionType.MemberAccess)
                {
                    var member = (MemberExpression)node;
                    if (member.Expression != null && member.Expression.NodeType == ExpressionType.Constant)
                    {
                        object container = ((ConstantExpression)member.Expression).Value;
                        // The member read is replaced by a constant holding the value of the first
                        // public field of the container object, found by reflection.
                        return Expression.Constant(container.GetType().GetFields()[0].GetValue(container));
                    }
                }
                return base.Visit(node);
            }
        }
    }
}
