using UnityEngine;

/// <summary>
/// The Pirate Kings Entry point for MVCS Context.
/// </summary>
public class PowerupContextView : strange.extensions.context.impl.ContextView
{
	private void Awake ()
	{
		// No typed reference is kept, since this view calls no InitializeOnStart.
		context = new PirateKings.Framework.PowerupContext (this); 
		context.Start ();
	}
}
