/*
 * Opens the top wood bar on its friends-connect content and passes along the trigger string the
 * command was built with. The command releases itself at once because nothing asynchronous
 * follows.
 */
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.FriendsConnect
{
    public class OpenFriendsConnectCommand : Command
    {
        private readonly string _openTrigger;
        
        public OpenFriendsConnectCommand(string openTrigger)
        {
            _openTrigger = openTrigger;
        }
        
        [Inject]
        public ITopWoodBar WoodBar { get; set; }
        
        public override void Execute()
        {
            WoodBar.Show(TopWoodBarContentType.FriendsConnect, _openTrigger);
            Release();
        }
    }
}
