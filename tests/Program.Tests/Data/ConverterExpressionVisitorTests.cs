using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model.Issue;
using Data.RealmDatabase;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.Issue;
using Xunit;

namespace Program.Tests.Data
{
    /// <summary>
    /// A finder's filter rewritten onto the Realm types, as the issue search's registry maps the issue.
    /// </summary>
    public class ConverterExpressionVisitorTests
    {
        [Fact]
        public void A_path_through_the_searched_entitys_own_properties_reaches_the_realm_properties_of_those_names()
        {
            var registry = new Dictionary<Type, ExpressionVisitor>();
            registry.Add(typeof(IIssue), new ConverterExpressionVisitor<IIssue, RealmIssue>(registry, new Dictionary<string, string> { { "IssueTemplate", "IssueTemplate" } }, () => null));
            var subcategoryId = "sub-observations";
            Expression<Func<IIssue, bool>> filter = i => i.IssueTemplate.Subcategory.Id == subcategoryId;

            var predicate = ((Expression<Func<RealmIssue, bool>>)registry[typeof(IIssue)].Visit(filter)).Compile();

            RealmIssue Issue(string id) => new RealmIssue { IssueTemplate = new RealmIssueTemplate { Subcategory = new RealmSubcategory { Id = id } } };
            Assert.True(predicate(Issue("sub-observations")));
            Assert.False(predicate(Issue("sub-inspections")));
        }
    }
}
