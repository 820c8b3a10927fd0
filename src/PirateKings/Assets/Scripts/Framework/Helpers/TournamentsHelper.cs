/*
 * Looks up, in a server response's player state, the tournament points earned for one detailed
 * action type. It returns false when the state or its tournament data is missing or empty.
 */
using PirateKings.Framework.DataTypes.Tournaments;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Assets.Scripts.Framework.Helpers
{
    public static class TournamentsHelper
    {
        public static bool TryGetTournamentPointsEarnedByActionType(BaseServerResponse response, TournamentActionDetalied action, out int points)
        {
            // points stays -1 whenever the method returns false.
            points = -1;
            var isFound = false;

            var hasPointsChange = response.PlayerState != null && response.PlayerState.TournamentsData != null && response.PlayerState.TournamentsData.Length > 0;
            if (!hasPointsChange)
                return isFound;

            // The first entry whose DetailedAction equals action wins; later entries for the same
            // action are ignored.
            foreach (var item in response.PlayerState.TournamentsData)
            {
                var earnedPoints = item.EarnedPoints;
                var detailedAction = item.DetailedAction;
                if (detailedAction == action)
                {
                    points = earnedPoints;
                    isFound = true;
                    break;
                }
            }

            return isFound;
        }
    }
}
