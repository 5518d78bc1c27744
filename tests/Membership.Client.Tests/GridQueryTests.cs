/*
 * These are round-trip tests for grid queries. The client side builds a URI from a base address
 * that has its own query, then adds a filter expression, top, skip and order. The server side
 * parses that query and applies it to four in-memory rows. The tests check that escaping survives
 * the trip and that null or empty parts are left out.
 */
using Membership.Server.Controllers;
using Membership.Shared.Service.Filter;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace Membership.Client.Tests
{
    public class Row
    {
        public string Name { get; set; }
        public int No { get; set; }
    }

    // GridService.GetUri (client) -> query string -> GridQuery.ToDataResult (server).
    public class GridQueryTests
    {
        /// <summary>
        /// Three rows share a name with an apostrophe, an ampersand and double quotes, so the
        /// filter must survive URL escaping to match them. The fourth row never matches.
        /// </summary>
        private static readonly Row[] Rows =
        {
            new Row { Name = "O'Neil & \"Sons\" Ltd", No = 1 },
            new Row { Name = "O'Neil & \"Sons\" Ltd", No = 2 },
            new Row { Name = "O'Neil & \"Sons\" Ltd", No = 3 },
            new Row { Name = "Other", No = 4 },
        };

        [Fact]
        public void Server_reads_back_filter_top_skip_orderby()
        {
            // The literal yields x => x.Name == "O'Neil & \"Sons\" Ltd", with escaped quotes
            // inside the compared string.
            var filter = "x => x.Name == \"O'Neil & \\\"Sons\\\" Ltd\"";
            // The arguments after the filter are top 1, skip 1 and the order "No desc".
            var uri = GridService.GetUri("http://localhost/api/PartyMast/MemAreaListGrid?DistrictId=D 1&AreaId=", filter, 1, 1, "No desc");

            // The base query keeps its space escaped as %20 and its empty AreaId, and the grid
            // parameters are appended after it with &.
            Assert.StartsWith("http://localhost/api/PartyMast/MemAreaListGrid?DistrictId=D%201&AreaId=&$filter=", uri.AbsoluteUri);
            var query = QueryHelpers.ParseQuery(uri.Query);
            Assert.Equal("D 1", query["DistrictId"].ToString());
            Assert.Equal(filter, query["$filter"].ToString());
            Assert.Equal("No desc", query["$orderby"].ToString());

            var result = Rows.AsQueryable().ToDataResult(new QueryCollection(query));
            // Count is the filtered total before paging: three rows match.
            Assert.Equal(3, result.Count);
            // Ordered No desc, the matches are 3, 2 and 1. Skipping 1 and taking 1 leaves only No
            // 2.
            Assert.Equal(2, Assert.Single(result.Value).No);
        }

        [Fact]
        public void Null_parts_are_left_out()
        {
            Assert.Equal("http://localhost/api/PartyMast/GetMemListGrid",
                GridService.GetUri("http://localhost/api/PartyMast/GetMemListGrid", null, null, null, null).AbsoluteUri);
            // An empty filter and an empty order count as absent, like null, so only $top remains.
            var uri = GridService.GetUri("http://localhost/api/PartyMast/GetMemListGrid", "", 10, null, "");
            Assert.Equal("?$top=10", uri.Query);
            // With only $top=10, no filter applies and Count reports all four rows.
            Assert.Equal(4, Rows.AsQueryable().ToDataResult(new QueryCollection(QueryHelpers.ParseQuery(uri.Query))).Count);
        }
    }
}
