using System.ComponentModel.DataAnnotations;

// Number series: NoMast is a series (GetNewNoAddSequence counts it; Pfix/Sfix are its prefix and suffix),
// NoMastMask picks the NoMask of a series, NoMaskDet lays an account number out element by element
// (NoElementType = Database.Data.MaskDefinition). Table = class name, column = property name.
namespace Database.Core.Domain
{
    public class NoMast
    {
        [Key]
        public string NoMastId { get; set; }
        public string Name { get; set; }
        public int BrPrefixType { get; set; }
        public int NoMastType { get; set; }
        public string Pfix { get; set; }
        public string Sfix { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
    }

    /// <summary>
    /// Links a series (NoMastId) to the mask that lays out its numbers (NoMaskID).
    /// </summary>
    public class NoMastMask
    {
        [Key]
        public string NoMastMaskId { get; set; }
        public string NoMastId { get; set; }
        public string NoMastType { get; set; }
        public string NoMaskID { get; set; }
        public short? R { get; set; }
    }

    public class NoMask
    {
        [Key]
        public string NoMaskId { get; set; }
        public string Name { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        /// <summary>
        /// Starts empty, so details can be added to a new mask without a null check. EF fills it
        /// only when the details are loaded.
        /// </summary>
        public ICollection<NoMaskDet> NoMaskDet { get; set; } = new List<NoMaskDet>();
    }

    public class NoMaskDet
    {
        [Key]
        public string NoMaskDetId { get; set; }
        public string NoMaskId { get; set; }
        public int NoElementOrd { get; set; }
        public int NoElementType { get; set; }
        public int ElementWidth { get; set; }
        /// <summary>
        /// The column is named after the property as spelled, so renaming the property changes the
        /// column the model expects.
        /// </summary>
        public string Saparator { get; set; }
        public int SaparatorPosition { get; set; }
        public string PrefixChar { get; set; }
    }
}
