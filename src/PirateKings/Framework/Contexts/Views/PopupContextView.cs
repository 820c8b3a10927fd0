/*
 * Creates and starts the popup context in Awake and runs its InitializeOnStart in Unity's Start;
 * its ActionPopupManager reference is what the context binds as IActionPopupManager.
 */
using UnityEngine;
using PirateKings.Framework.Views;

namespace PirateKings.Framework.Contexts.Views
{
	/// <summary>
	/// The Pirate Kings Entry point for MVCS Context.
	/// </summary>
	public class PopupContextView : strange.extensions.context.impl.ContextView
	{
		public ActionPopupManager ActionPopupManager;

		private PirateKings.Assets.Scripts.Framework.Contexts.PopupContext _context;

		private void Awake ()
		{
			_context = new PirateKings.Assets.Scripts.Framework.Contexts.PopupContext (this);
			context = _context;
			_context.Start ();
		}

		private void Start ()
		{
			_context.InitializeOnStart ();
		}
	}
}
