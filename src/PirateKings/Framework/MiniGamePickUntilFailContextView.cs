/*
 * Creates and starts a MiniGamePickUntilFailContext in Awake, then calls its InitializeOnStart in
 * Unity's Start, once the scene's Awake calls are done.
 */
using UnityEngine;
using strange.extensions.context.api;
using PirateKings.Framework.Signals.MiniGame;

namespace PirateKings.Framework
{
	/// <summary>
	/// The Pirate Kings Entry point for MVCS Context.
	/// </summary>
	public class MiniGamePickUntilFailContextView : strange.extensions.context.impl.ContextView
	{
		private MiniGamePickUntilFailContext _context;

		private void Awake ()
		{
			_context = new MiniGamePickUntilFailContext (this);
			context = _context;
			context.Start ();
		}

		private void Start()
		{
			_context.InitializeOnStart ();
		}
	}
}
