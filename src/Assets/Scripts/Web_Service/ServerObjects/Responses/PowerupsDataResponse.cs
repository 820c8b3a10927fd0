/*
 * Response with one server data object per powerup kind, five in all; the class neither fills nor
 * checks them, so unset ones stay null.
 */
using PirateKings.Assets.Scripts.Framework.DataTypes.Powerups.ServerData;

namespace Assets.Scripts.Web_Service.ServerObjects.Responses
{
	public class PowerupsDataResponse : BaseServerResponse
	{
		public CashMultiplierPowerupServerData CashMultiplierPowerup;
		public MinersSpeedPowerupServerData MinersSpeedPowerup;
        public SpinCapPowerupServerData SpinBarCapPowerup;
        public SpinsRegenerationPowerupServerData SpinsRegenerationPowerup;
        public DoubleHitPowerupServerData DoubleHitPowerup;
	}
}
