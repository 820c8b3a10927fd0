/*
 * Builds and posts a brag message to a friend's Facebook wall after an attack or steal. Brag
 * chooses the template set for the brag type and picks one template at random. It fills the
 * header's format placeholder if an extra value is given and takes the link from prelogin data
 * once that has loaded. It then hands everything, along with the fixed app name and slogan, to
 * PostOnWall and passes the caller's callback through.
 */
using System;
using Firebase.Analytics;
using JellyTools;
using JellyTools.Facebook.Utils;
using PirateKings.Assets.Scripts.Utils.Analytics;
using UnityEngine;

public static class BragManager
{
    private const string DEFAULT_BRAG_URL = "https://apps.facebook.com/APP_NAMESPACE";
    private const string BRAG_IMAGE_FOLDER = "https://cdn.example/Brag/";
    private const string APPLICATION_NAME = "Pirate Kings!";
    private const string BRAG_SLOGAN = "Arrrg!";

    /// <summary>
    /// This property is only stored here, and nothing in this class reads or sets it.
    /// </summary>
    public static bool IsBraggingInitiated { get; set; }

    /// <summary>
    /// Holds one candidate post. The header is used as a String.Format pattern when an extra value
    /// is given.
    /// </summary>
    public class BragInstance
    {
        public BragInstance(string header, string text, string imageUrl)
        {
            Header = header;
            Text = text;
            ImageUrl = imageUrl;
        }

        public string Header { get; private set; }
        public string Text { get; private set; }
        public string ImageUrl { get; private set; }
    }

    public enum BragType { AttackShield, AttackDamage, AttackDestroy, Steal, }

    public static void Brag(string friendFbid, BragType bragType, string extraParam = "", Action<bool, string, string> callback = null)
    {
        var instances = CreateBragInstances(bragType);
        string url;
        var preloginManager = JellyServiceLocator.PreloginManager;
        // Without prelogin data, the fixed default link is used, and url goes into two argument
        // positions of PostOnWall.
        if (preloginManager.Data != null)
        {
            url = preloginManager.Data.FacebookBragURL;
        }
        else
        {
            url = DEFAULT_BRAG_URL;
        }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked. Each set built below has one entry, so index 0 is the only pick.
        var randomInstance = instances[UnityEngine.Random.Range(0, instances.Length)];
        var header = randomInstance.Header;
        // An empty extraParam leaves the header untouched. Otherwise String.Format fills it and
        // throws FormatException if the header's placeholders are malformed.
        if (!String.IsNullOrEmpty(extraParam))
        {
            header = String.Format(header, extraParam);    
        }
        JellyServiceLocator.PirateKingsFacebook.PostOnWall(
            friendFbid,
            url,
            header,
            APPLICATION_NAME,
            randomInstance.Text,
            randomInstance.ImageUrl,
            BRAG_SLOGAN,
            url, callback);
    }
    
    private static BragInstance[] CreateBragInstances(BragType bragType)
    {
        switch (bragType)
        {
            case BragType.AttackShield:
                return new[]
                    {
                        new BragInstance(
                            PirateKingStrings.BragManager.ShieldBragTemplateBlock1,
                            PirateKingStrings.BragManager.ShieldBragTemplateBlock2,
                            BRAG_IMAGE_FOLDER + "02_blocked.png")
                    };


            case BragType.AttackDamage:
                return new[]
                    {
                        new BragInstance(
                            PirateKingStrings.BragManager.DamageBragTemplateBlock1,
                            PirateKingStrings.BragManager.DamageBragTemplateBlock2,
                            BRAG_IMAGE_FOLDER + "02_damaged.png")
                    };


            case BragType.AttackDestroy:
                return new[]
                    {
                        new BragInstance(
                            PirateKingStrings.BragManager.DestroyBragTemplateBlock1,
                            PirateKingStrings.BragManager.DestroyBragTemplateBlock2,
                            BRAG_IMAGE_FOLDER + "02_destroy.png")
                    };


            case BragType.Steal:
                return new[]
                    {
                        new BragInstance(
                            PirateKingStrings.BragManager.StealBragTemplateBlock1,
                            PirateKingStrings.BragManager.StealBragTemplateBlock2,
                            BRAG_IMAGE_FOLDER + "02_Steal2.png")
                    };

            default:
                // An enum value outside the four declared members throws here, before any post is
                // made.
                throw new ArgumentOutOfRangeException("bragType");
        }
    }
}
