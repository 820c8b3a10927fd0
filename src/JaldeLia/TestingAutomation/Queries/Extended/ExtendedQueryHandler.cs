/*
 * Defines the contract for named custom queries, which QueryEngine stores and looks up by Name. It
 * also defines the result type, which pairs a GameObject with string key/value data. QueryEngine
 * merges that data into the member dictionary of the matching QueryResult.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JaldeLia.TestingAutomation.Queries.Extended
{
	public abstract class ExtendedQueryHandler
	{
		public abstract string Name { get; }

		public abstract ExtendedQueryResult[] GetResults();

		protected ExtendedQueryHandler() {}
	}

	public class ExtendedQueryResult
	{
		/// <summary>
		/// The same dictionary reference passed to the constructor is kept, not copied.
		/// </summary>
		public readonly GameObject GameObject;
		public readonly Dictionary<string, string> AdditionalData;

		public ExtendedQueryResult(GameObject gameObject, Dictionary<string, string> data)
		{
			GameObject = gameObject;
			AdditionalData = data;
		}

        public ExtendedQueryResult(GameObject gameObject)
            : this(gameObject, new Dictionary<string, string>())
        {
        }
	}
}
