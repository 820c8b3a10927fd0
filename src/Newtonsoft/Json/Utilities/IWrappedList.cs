/*
 * Internal non-generic list that also exposes the underlying list object it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList { get; }
	}
}
