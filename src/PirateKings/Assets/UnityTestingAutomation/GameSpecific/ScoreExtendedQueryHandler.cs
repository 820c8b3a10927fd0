/*
 * Custom query named TopRightPanel. When a TopRightMenu exists, it returns one result for that
 * object carrying cash, shields, stars, spins, extra spins and the active scene name. Otherwise it
 * returns an empty array.
 */
using System.Collections.Generic;
using JaldeLia.TestingAutomation.Queries.Extended;
using JellyTools;
using UMM.Models;
using UnityEngine.SceneManagement;

namespace PirateKings.Assets.UnityTestingAutomation.GameSpecific
{
    public class ScoreExtendedQueryHandler : ExtendedQueryHandler
    {
        public override string Name {
            get { return "TopRightPanel"; }
        }

        public override ExtendedQueryResult[] GetResults ()
        {
            var topRightPanel = UnityEngine.Object.FindObjectOfType<TopRightMenu>();

            // Without the panel, GetExtraData is never reached.
            if (topRightPanel == null) {
                return new ExtendedQueryResult[0];
            }

            var extraData = GetExtraData();
            var result = new ExtendedQueryResult(topRightPanel.gameObject, extraData);

            return new[] { result };
        }

        private Dictionary<string, string> GetExtraData()
        {
            // Cash, Spins and ExtraSpins are the texts shown on screen. Shields and Stars come
            // from the client's LatestPlayerImage, with Stars taken from RankPoints.
            var ckmClient = JellyServiceLocator.CkmClient;
            var cashText = UnityEngine.Object.FindObjectOfType<TopBarCash>();
            var spins = UnityEngine.Object.FindObjectOfType<SpinBar>();
           
            
            // A TopBarCash and a SpinBar must exist alongside the panel, since their components
            // are read without null checks.
            return new Dictionary<string, string>() {
                {"Cash", cashText.GetComponent<exSpriteFont>().text},
                {"Shields", ckmClient.LatestPlayerImage.Shields.ToString()},
                {"Stars", ckmClient.LatestPlayerImage.RankPoints.ToString()},
                {"Spins", spins.SpinsText.text},
                {"ExtraSpins", spins.transform.Find("More In Text/CenterProText").gameObject.GetComponent<TMPro.TextMeshProUGUI>().text},
                {"Scene", SceneManager.GetActiveScene().name}
            };
        }
    }
}
