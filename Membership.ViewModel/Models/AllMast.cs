/*
 * Holds one generic master entry with a required Name, optional parent and link ids, a numeric
 * Type and a reference number.
 */
using FluentValidation;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class AllMast
    {
        public string AllMastId { get; set; }

        public string? NoMastId { get; set; }

        public string? EntityId { get; set; }

        public string? AllLinkID { get; set; }

        public string Name { get; set; }

        public string? AllParentId { get; set; }

        public int? Type { get; set; }

        public string? RefNo { get; set; }
    }
}
