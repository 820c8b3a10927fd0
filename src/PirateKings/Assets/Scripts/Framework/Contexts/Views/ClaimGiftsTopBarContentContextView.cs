/*
 * Creates a ClaimGiftsTopBarContentContext with this object as its view and starts it as soon as
 * the object awakes.
 */
using UnityEngine;
using PirateKings.Assets.Scripts.Framework.Services.FacebookIntegration;

namespace PirateKings.Assets.Scripts.Framework.Contexts.Views
{
    public class ClaimGiftsTopBarContentContextView : strange.extensions.context.impl.ContextView
    {
        private void Awake()
        {
            context = new ClaimGiftsTopBarContentContext(this);
            context.Start();
        }
    }
}
