/*
 * Maps a Type to the JsonContract that describes how that type is serialized.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract(Type type);
	}
}
