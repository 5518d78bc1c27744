/*
 * Records one payment line for a bill: account ids, a pay code, a service id and a nullable
 * Amount, tied to the bill by BillMastId and the BillMast reference. BillMast holds a single
 * BillPayMode, so one bill carries at most one such object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class BillPayMode
    {
        public string BillPayModeID { get; set; }

        public short? R { get; set; }

        public short? T { get; set; }

        public int? SlNo { get; set; }

        public string LocID { get; set; }

        public DateTime? EDt { get; set; }

        public string PhID { get; set; }

        public string TNo { get; set; }

        public string BillMastId { get; set; }

        public string AcMastId { get; set; }

        public string AcSubId { get; set; }

        public string AcHeadId { get; set; }

        public string PayCode { get; set; }

        public string ServTrmastID { get; set; }

        public decimal? Amount { get; set; }
        public BillMast BillMast { get; set; }
    }
}
