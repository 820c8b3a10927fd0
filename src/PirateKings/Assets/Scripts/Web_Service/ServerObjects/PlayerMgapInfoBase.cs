/*
 * Holds an MgapStatus and MgapType pair and renders them as one bracketed line of text.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using System.Text;
using System;

namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects
{
    public class PlayerMgapInfoBase
    {
        public MgapStatus MgapStatus;

        public MgapType MgapType;

        public PlayerMgapInfoBase()
        {
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            string mgapTypeToString = String.Format("[MGAP_{0}", this.MgapType.ToString());
            stringBuilder.Append(mgapTypeToString);
            // Only MgapStatus.Claimed gives the no-reward message; any other status reads as
            // unclaimed, for example "[MGAP_{type}]::> [Oh-oh: The player has an unclaimed
            // reward]".
            stringBuilder.Append((this.MgapStatus == MgapStatus.Claimed) ? "]::> [The player has no unclaimed reward]" : "]::> [Oh-oh: The player has an unclaimed reward]");
            return stringBuilder.ToString();
        }
    }
}
