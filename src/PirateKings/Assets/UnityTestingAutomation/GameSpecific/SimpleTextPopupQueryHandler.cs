/*
 * Custom query named SimpleTextPopup. It returns one result for a SimpleTextPopup found in the
 * scene, holding its IsOpen flag and the text of its child named Text, or an empty array when none
 * exists.
 */
using JaldeLia.TestingAutomation.Queries.Extended;
using UnityEngine.UI;
using UMM.Models;

namespace PirateKings.Assets.UnityTestingAutomation.GameSpecific
{
    public class SimpleTextPopupQueryHandler : ExtendedQueryHandler
    {
        public override string Name
        {
            get { return "SimpleTextPopup"; }
        }

        public override ExtendedQueryResult[] GetResults()
        {
            // FindObjectOfType returns a single active instance, so with several popups only one
            // is reported.
            var simpleTextPopup = UnityEngine.Object.FindObjectOfType<SimpleTextPopup>();

            if(simpleTextPopup == null)
            {
                return new ExtendedQueryResult[0];
            }
            
            // Expects a direct child named Text carrying a UI Text component.
            var textTransform = simpleTextPopup.transform.Find("Text");

            var extraData = new System.Collections.Generic.Dictionary<string, string>();
            // The bool is written with ToString, giving "True" or "False".
            extraData["IsOpen"] = simpleTextPopup.IsOpen.ToString();
            extraData["Text"] = textTransform.gameObject.GetComponent<Text>().text;

            var result = new ExtendedQueryResult(simpleTextPopup.gameObject, extraData);

            return new[] {result};
        }
    }
}
