/*
 * Flags enum where All is 3, which is Objects (1) OR Arrays (2).
 */
using System;
namespace Newtonsoft.Json
{
	[Flags]
	public enum PreserveReferencesHandling
	{
    None = 0,
    Objects = 1,
    Arrays = 2,
    All = 3
	}
}
