using UnityEngine;

namespace PirateKings.Game.Challenges
{
    // The challenge's downloaded asset bundle: its sprites, or the download's error/timeout.
    public class ChallengeAssetsPackage
    {
        public bool IsTimedout;
        public string Error;

        public Sprite CounterPointsSprite;
        public Sprite PopupPointsHighlightedSprite;
        public Sprite PopupPointsNotHighlightedSprite;
        public Sprite PopupHeaderSprite;
        public Sprite PopupExplanationBoxSprite;
        public Sprite PopupRedirectButtonSprite;
    }
}
