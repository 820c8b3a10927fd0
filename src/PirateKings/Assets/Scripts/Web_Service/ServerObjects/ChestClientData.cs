/*
 * Holds four strings: navigation and menu texts and their background images.
 */
namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects
{
		public class ChestClientData
		{
			public string NavText;
			public string MenuText;
			public string NavBackgroundImage;
			public string MenuBackgroundImage;
		}
}
