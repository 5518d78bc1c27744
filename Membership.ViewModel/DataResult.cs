/*
 * Pairs a sequence of T with a separately set Count on an EntryResponse.
 */
using System.Collections.Generic;
using Base.ViewModel.Entry;

namespace Membership.ViewModel
{
    public class DataResult<T> : EntryResponse
    {
        public int Count { get; set; }

        public IEnumerable<T> Value { get; set; }
    }
}
