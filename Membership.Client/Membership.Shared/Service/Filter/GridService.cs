namespace Membership.Shared.Service.Filter
{
    // Adds a Radzen grid's LoadDataArgs to a list URL as $filter, $top, $skip, $orderby
    // (and $expand, $select), each value escaped with Uri.EscapeDataString.
    public static class GridService
    {
        public static Uri GetUri(string baseUri, string filter, int? top, int? skip, string orderBy, string expand = null, string select = null)
        {
            var query = new List<string>();
            if (!string.IsNullOrEmpty(filter)) query.Add("$filter=" + Uri.EscapeDataString(filter));
            // top and skip are integers, so they need no escaping.
            if (top != null) query.Add("$top=" + top);
            if (skip != null) query.Add("$skip=" + skip);
            if (!string.IsNullOrEmpty(orderBy)) query.Add("$orderby=" + Uri.EscapeDataString(orderBy));
            if (!string.IsNullOrEmpty(expand)) query.Add("$expand=" + Uri.EscapeDataString(expand));
            if (!string.IsNullOrEmpty(select)) query.Add("$select=" + Uri.EscapeDataString(select));
            // With no options the base URI is returned as given.
            if (query.Count == 0)
                return new Uri(baseUri);
            // Uses & when baseUri already has a query, e.g. "api/m?x=1" with top 10 gives
            // "api/m?x=1&$top=10".
            return new Uri(baseUri + (baseUri.Contains('?') ? "&" : "?") + string.Join("&", query));
        }
    }
}
