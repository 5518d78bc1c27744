using Membership.ViewModel;
using System.Linq.Dynamic.Core;

namespace Membership.Server.Controllers
{
    // Applies a Radzen grid's $filter, $orderby, $skip and $top (GridService.GetUri) to a service query.
    // $filter is Radzen's LoadDataArgs.Filter ("x => ..."), parsed by Radzen's own DynamicExtensions.
    public static class GridQuery
    {
        public static DataResult<T> ToDataResult<T>(this IQueryable<T> query, IQueryCollection options)
        {
            if (!string.IsNullOrEmpty(options["$filter"]))
                query = DynamicExtensions.Where(query, options["$filter"].ToString());
            if (!string.IsNullOrEmpty(options["$orderby"]))
                query = DynamicExtensions.OrderBy(query, options["$orderby"].ToString());
            var count = query.Count();
            if (int.TryParse(options["$skip"], out var skip))
                query = query.Skip(skip);
            if (int.TryParse(options["$top"], out var top))
                query = query.Take(top);
            return new DataResult<T> { Count = count, Value = query.ToList(), IsValid = true };
        }
    }
}
