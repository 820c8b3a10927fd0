/*
 * Creates and starts a MiniGameAfterPurchase3ChestsContext in Awake and calls its
 * InitializeOnStart in Unity's Start, after the scene's Awake calls.
 */
using UnityEngine;
using strange.extensions.context.api;
using PirateKings.Framework.Signals.MiniGame;

namespace PirateKings.Framework
{
	/// <summary>
	/// The Pirate Kings Entry point for MVCS Context.
	/// </summary>
	public class MiniGameAfterPurchase3ChestsContextView : strange.extensions.context.impl.ContextView
	{
		private MiniGameAfterPurchase3ChestsContext _context;

		private void Awake ()
		{
			_context = new MiniGameAfterPurchase3ChestsContext (this);
			context = _context;
			context.Start ();
		}

		private void Start()
		{
			_context.InitializeOnStart ();
		}
	}
}
