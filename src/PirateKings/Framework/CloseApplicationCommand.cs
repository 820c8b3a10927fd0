using strange.extensions.command.impl;
using UnityEngine;

namespace PirateKings.Framework
{
    /// <summary>
    /// The player chose to exit (exit application popup): quits the application.
    /// (In PirateKings.Framework rather than PirateKings.Framework.Commands.System: a namespace named System there
    /// would hide the System namespace from the commands beside it.)
    /// </summary>
    public class CloseApplicationCommand : Command
    {
        public override void Execute()
        {
            Debugger.Log("CloseApplicationCommand: quitting the application");
            Application.Quit();
        }
    }
}
