/*
 * Declares a single InitializeOnStart method for a service to implement.
 */
namespace PirateKings.Assets.Scripts.Framework.Services
{
	public interface IInitializedOnStartService
	{
		void InitializeOnStart();
	}
}
