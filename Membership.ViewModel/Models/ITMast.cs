/*
 * Item record with an id, SDID, ITName, a nullable SaleRate, an isCons flag and a Type, where
 * unset numbers stay null. ItRef_F points to it by ITMastId.
 */
using Base.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class ITMast
    {
        public string ITMastId { get; set; }
       
        public string SDID { get; set; }
      
        public string ITName { get; set; }
        public decimal? SaleRate { get; set; }
        public short? isCons { get; set; }              
        public int? Type { get; set; }

    }
}
