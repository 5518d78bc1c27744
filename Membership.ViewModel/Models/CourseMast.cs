/*
 * Maps a course entry keyed by the required CourseMastID, with a name, an integer Type and an
 * optional ParentID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class CourseMast
    {
        [Key]
        [Required]
        public string CourseMastID { get; set; }

        public string? Name { get; set; }
        public int Type { get; set; }

        public string? ParentID { get; set; }

        /// <summary>
        /// Here R is a nullable int, not the short used elsewhere.
        /// </summary>
        public int? R { get; set; }
    }
}
