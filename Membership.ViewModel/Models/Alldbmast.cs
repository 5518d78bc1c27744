/*
 * Holds one generic master row. Besides name and type, it keeps a value as text in anyvalue and
 * also in typed slots: numvalue, charvalue and dtvalue, next to a valuetype string. Nothing in
 * this class keeps those slots in step with each other. AlldbmastValidator requires only name and
 * anyvalue.
 */
using FluentValidation;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class Alldbmast 
    {
        public string id { get; set; }


        public int slno { get; set; }

        public string name { get; set; }

        public int type { get; set; }

        public string valuetype { get; set; }


        /// <summary>
        /// isallow, r, t, edt, cdt and printorder are not nullable, so a missing value reads as 0
        /// or DateTime.MinValue.
        /// </summary>
        public short isallow { get; set; }

        public string anyvalue { get; set; }


        public string? allsuperid { get; set; }

        public string entityid { get; set; }

        public string? allparentid { get; set; } 

        public string? oid { get; set; } 

        public string? ucid { get; set; } 

        public short r { get; set; }

        public short t { get; set; } 

        public string? tno { get; set; } 

        public string? un { get; set; } 

        public string? ap { get; set; } 

        public string? uc { get; set; } 

        public string? aid { get; set; } 

        public DateTime edt { get; set; }

        public DateTime cdt { get; set; }

        public string mid  { get; set; }

        public string? locid { get; set; } 

        public string? phid { get; set; } 

        public string? allactid { get; set; } 

        public string? alllinkid { get; set; } 

        public string? allgrpcode { get; set; } 

        public string? remarks { get; set; } 

        public string? pname { get; set; } 

        public decimal printorder { get; set; }

        public string sdid { get; set; }

        public string? refno { get; set; }

        public decimal? numvalue { get; set; }

        public string? charvalue { get; set; }

        public DateTime? dtvalue { get; set; }


    }

    public class AlldbmastValidator : AbstractValidator<Alldbmast>
    {
        public AlldbmastValidator()
        {
            // NotEmpty also rejects whitespace-only text, so "  " fails with "Enter the Name".
            RuleFor(r => r.name).NotEmpty().WithMessage("Enter the Name");

            // anyvalue is the field the user sees as "Id", so an empty value reports "Enter the
            // Id".
            RuleFor(r => r.anyvalue).NotEmpty().WithMessage("Enter the Id");
        }
    }
}
