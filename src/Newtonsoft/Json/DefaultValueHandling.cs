/*
 * Flags enum where IgnoreAndPopulate is 3, which is Ignore (1) OR Populate (2), so it tests true
 * for both flags.
 */
using System;
namespace Newtonsoft.Json
{
	[Flags]
	public enum DefaultValueHandling
	{
    Include = 0,
    Ignore = 1,
    Populate = 2,
    IgnoreAndPopulate = 3
	}
}
