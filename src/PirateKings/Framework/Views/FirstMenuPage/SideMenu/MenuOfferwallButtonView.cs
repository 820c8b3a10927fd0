/*
 * Removes the offerwall side-menu button at Start when the login response's offerwall_featureflag
 * variable is false.
 */
using UnityEngine;

namespace PirateKings.Framework.Views.FirstMenuPage.SideMenu
{
    public class MenuOfferwallButtonView : MonoBehaviour
    {
        public MenuOfferwallButtonView()
        {
        }
        
        void Start()
        {
            if (!LoginResponseContainer.LoginResponse.Variables.offerwall_featureflag)
            {
                Destroy(gameObject);
            }
        }
    }
}
