/*
 * These are plain result carriers: an entry's id, a validity flag and error messages keyed by
 * string, plus a generic id–name pair.
 */
namespace Base.ViewModel.Entry
{
    public class EntryResponse
    {
        public string Id { get; set; }
        public bool IsValid { get; set; }
        /// <summary>
        /// This starts non-null, so errors can be added without creating the model first.
        /// </summary>
        public ErrorModel ErrorModel { get; set; } = new ErrorModel();
    }

    public class ErrorModel
    {
        public Dictionary<string, string> Exceptions { get; set; } = new Dictionary<string, string>();
    }
}

namespace Base.ViewModel.GeneralModel
{
    public class IdNameModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
