/*
 * Scene entry point for the pre-login flow. In Awake it creates a PreloginContext with itself as
 * the view and stores it in the inherited context field. Unlike the other context views, it calls
 * neither Start nor InitializeOnStart on the context.
 */
using JellyTools;
using UnityEngine;
using PirateKings.Framework.Controllers;
using PirateKings.Framework.Services;
using PirateKings.Framework.Services.UserData;
using PirateKings.Framework.Controllers.FeatureUnlocked;
using PirateKings.Framework.Models.FeatureUnlocked;
using PirateKings.Framework.WheelsGame;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using PirateKings.Framework.Services.Byteplus;

namespace PirateKings.Framework.Views
{
	/// <summary>
	/// The Pirate Kings Entry point for MVCS Context.
	/// </summary>
	public class PreloginContextView : strange.extensions.context.impl.ContextView
	{
		private void Awake ()
		{
			context = new PreloginContext (this);
		}
	}
}
