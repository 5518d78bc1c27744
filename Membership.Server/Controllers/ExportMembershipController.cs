/*
 * Serves the member area list as a CSV or Excel download. Both actions build the same table
 * through Rows, which reads the column list and grid options from the query string. It loads
 * MemAreaListGrid for the district, taluk and area in the route, then filters, sorts and pages it
 * with ToDataResult. Row one holds property names; each later row holds one member's values in
 * that order.
 */
using System.Globalization;
using System.Text;
using ClosedXML.Excel;
using Membership.Service.PartyMastServices;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;

namespace Membership.Server.Controllers
{
    // Member area list (MemAreaListGrid) as the file MemAreaList's export buttons navigate to.
    [Authorize]
    [Route("Server/ExportMembership")]
    public class ExportMembershipController : ControllerBase
    {
        private readonly IPartyMastService partyMastService;

        public ExportMembershipController(IPartyMastService partyMastService)
        {
            this.partyMastService = partyMastService;
        }

        [HttpGet("ExportCompanydetsToCSV/csv")]
        [HttpGet("ExportCompanydetsToCSV/csv/{fileName}/{getDistrictId?}/{getTalukId?}/{getAreaId?}")]
        public async Task<IActionResult> ExportCompanydetsToCSV(string fileName, string getDistrictId, string getTalukId, string getAreaId)
        {
            var table = await Rows(getDistrictId, getTalukId, getAreaId);
            // Every value is quoted and inner quotes are doubled, so commas and quotes stay inside
            // one field. Null becomes an empty quoted field, and numbers use the invariant
            // culture.
            var csv = string.Join("\r\n", table.Select(row => string.Join(",", row.Select(v => "\"" + Convert.ToString(v, CultureInfo.InvariantCulture)?.Replace("\"", "\"\"") + "\""))));
            return File(Encoding.UTF8.GetBytes(csv), "text/csv", (fileName ?? "Export") + ".csv");
        }

        [HttpGet("ExportCompanydetsToExcel/excel")]
        [HttpGet("ExportCompanydetsToExcel/excel/{fileName}/{getDistrictId?}/{getTalukId?}/{getAreaId?}")]
        public async Task<IActionResult> ExportCompanydetsToExcel(string fileName, string getDistrictId, string getTalukId, string getAreaId)
        {
            var table = await Rows(getDistrictId, getTalukId, getAreaId);
            using var workbook = new XLWorkbook();
            var sheet = workbook.AddWorksheet("Members");
            for (var r = 0; r < table.Count; r++)
                for (var c = 0; c < table[r].Length; c++)
                    sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(table[r][c]);
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            return File(stream.ToArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", (fileName ?? "Export") + ".xlsx");
        }

        // A header row and one row per member, with the columns of "select" ("Name,MobileNo,...", escaped twice).
        // For the CSV the client's Radzen Query.ToUrl appends "?$orderBy=..&$filter=..", so the first of these
        // options arrives inside "select"; both are read back (that tail from the raw query, so it is decoded once) and applied like a grid's.
        private async Task<List<object[]>> Rows(string districtId, string talukId, string areaId)
        {
            // Splitting at the first '?' leaves only the column names in select[0].
            var select = Request.Query["select"].ToString().Split('?', 2);
            // The raw query's leading '?' yields an empty first part, so part three is everything
            // after the second literal '?'. For "?select=Name?$orderBy=Name&$filter=x" that is
            // "$orderBy=Name&$filter=x". Ignoring case lets "$orderBy" match the "$orderby" key
            // that ToDataResult reads.
            var options = new Dictionary<string, StringValues>(QueryHelpers.ParseQuery(Request.QueryString.Value?.Split('?', 3).ElementAtOrDefault(2)), StringComparer.OrdinalIgnoreCase);
            // Options that ASP.NET parsed normally replace tail options of the same name.
            foreach (var option in Request.Query)
                options[option.Key] = option.Value;
            var names = Uri.UnescapeDataString(select[0]).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            // Unknown names are dropped. With no names, every property declared on MemListGrid
            // itself (not inherited) becomes a column.
            var properties = names.Length > 0 ? names.Select(n => typeof(MemListGrid).GetProperty(n)).Where(p => p != null).ToArray()
                : typeof(MemListGrid).GetProperties().Where(p => p.DeclaringType == typeof(MemListGrid)).ToArray();
            var members = (await partyMastService.MemAreaListGrid(districtId, talukId, areaId)).ToDataResult(new QueryCollection(options)).Value;
            var table = new List<object[]> { properties.Select(p => (object)p.Name).ToArray() };
            table.AddRange(members.Select(m => properties.Select(p => p.GetValue(m)).ToArray()));
            return table;
        }
    }
}
