/*
 * Seeds three drawings into a realm with a unique name per test instance. It then runs
 * DrawingSearchService.SearchRealmEntities through reflection, with a filter built by
 * SearchWithFieldFilterBuilder, and compares the sorted ids found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Drawing;
using Business.Service.Search;
using Data.RealmDatabase.Model.Drawing;
using Program.Tests.Business.Contract;
using Realms;
using Xunit;

namespace Program.Tests.Business.Service
{
    /// <summary>
    /// Drawings stored in the realm, searched with a filter built the way the screens build it.
    /// </summary>
    public class SearchServiceTests
    {
        private readonly Realm _realm = Realm.GetInstance(new RealmConfiguration("search-" + Guid.NewGuid()));

        public SearchServiceTests()
        {
            // Realm only accepts adds inside a write transaction.
            _realm.Write(() =>
            {
                _realm.Add(new RealmDrawing { Id = "d1", Title = "Ground floor" });
                _realm.Add(new RealmDrawing { Id = "d2", Title = "Roof" });
                _realm.Add(new RealmDrawing { Id = "d3", Title = "Roof terrace" });
            });
        }

        private IEnumerable<string> Search(Func<SearchWithFieldFilterBuilder<IDrawing>, object> addFilters)
        {
            var type = typeof(SearchWithFieldFilterBuilder<>).Assembly.GetType("Business.Service.Drawing.DrawingSearchService");
            // Single throws if the service has more than one constructor. Each parameter is filled
            // with a Fake.Of instance made for that parameter type, with no property values.
            var constructor = type.GetConstructors().Single();
            var fakeOf = typeof(Fake).GetMethod(nameof(Fake.Of));
            var service = constructor.Invoke(constructor.GetParameters()
                .Select(p => fakeOf.MakeGenericMethod(p.ParameterType).Invoke(null, new object[] { new (string, object)[0] }))
                .ToArray());
            var builder = new SearchWithFieldFilterBuilder<IDrawing>();
            addFilters(builder);
            var found = (IEnumerable<RealmDrawing>)type.GetMethod("SearchRealmEntities").Invoke(service, new object[] { _realm, builder.Build() });
            // Sorted so the assertions do not depend on the order the realm returns results in.
            return found.Select(d => d.Id).OrderBy(id => id);
        }

        [Fact]
        public void Attribute_filters_combine_and_an_empty_filter_returns_every_drawing()
        {
            // Filters combine so that all must match: d2 and d3 start with Roof, and the second
            // filter removes d2, leaving d3.
            Assert.Equal(new[] { "d3" }, Search(b => b.AddAttributeFilter(d => d.Title.StartsWith("Roof")).AddAttributeFilter(d => d.Id != "d2")));
            Assert.Equal(new[] { "d1", "d2", "d3" }, Search(b => b));
        }
    }
}
