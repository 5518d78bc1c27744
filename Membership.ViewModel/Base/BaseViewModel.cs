namespace Base.ViewModel
{
    public class BaseViewModel
    {
        /// <summary>
        /// NotMapped keeps these request values out of the columns of any mapped type deriving from
        /// this.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public EntryEnum EntryEnum { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string FactTableName { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string SequenceId { get; set; }
    }

    // Names that mean the same state share one value, so what a client sends is what a service tests.
    // A new entry is the default: clients post new rows without setting it.
    public enum EntryEnum
    {
        Create = 0, CREATE = Create, Add = Create, Insert = Create, New = Create, NewEntry = Create,
        Modify = 1, Modified = Modify, Update = Modify, Edit = Modify, Edited = Modify,
        /// <summary>
        /// Original and GetById have no aliases.
        /// </summary>
        Original = 2,
        GetById = 3
    }
}
