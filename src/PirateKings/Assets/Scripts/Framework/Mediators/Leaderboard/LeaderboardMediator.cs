/*
 * Fills the leaderboard list from LeaderboardDataManager's cached data. The view's row-refresh and
 * click events are handled from registration to removal, and the wood bar's buttons only while the
 * mediator is enabled. Each enable resets to the global tab, draws at once from whatever data is
 * cached and asks for fresh data, redrawing when valid data arrives. ShowLeaderboard rebuilds the
 * player array, the player's own index and the top rank points, which row refreshes then use to
 * size each rank bar.
 */
using Assets.Scripts.Web_Service.ServerObjects.Responses;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Views.Leaderboard;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Leaderboard;
using PirateKings.Framework.Services;
using strange.extensions.mediation.impl;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Leaderboard
{
    /// <summary>
    /// Fills the leaderboard of the top wood bar from the latest leaderboard data: the global high scores or the
    /// player's friends (the wood bar buttons switch), each row with its rank bar, the player's own row marked.
    /// </summary>
    public class LeaderboardMediator : Mediator
    {
        [Inject]
        public LeaderboardView View { get; set; }

        [Inject]
        public ITopWoodBar TopWoodBar { get; set; }

        [Inject]
        public ICoroutineService CoroutineService { get; set; }

        /// <summary>
        /// The current tab; its int value doubles as the wood bar button index, cast both ways.
        /// </summary>
        private LeaderBoardType _leaderBoardType = LeaderBoardType.Global;
        private SimplePlayer[] _players = new SimplePlayer[0];
        /// <summary>
        /// -1 means the player's own position is unknown.
        /// </summary>
        private int _selectedIndex = -1;
        private int _topRankPoints;

        public override void OnRegister()
        {
            base.OnRegister();

            // Removing before adding keeps a repeated registration from attaching the handler
            // twice; the same pattern is used for the wood bar events.
            View.ItemNeedRefresh -= OnItemNeedRefresh;
            View.ItemNeedRefresh += OnItemNeedRefresh;
            View.ItemClicked -= OnItemClicked;
            View.ItemClicked += OnItemClicked;
        }

        public override void OnRemove()
        {
            View.ItemNeedRefresh -= OnItemNeedRefresh;
            View.ItemClicked -= OnItemClicked;

            base.OnRemove();
        }

        public override void OnEnabled()
        {
            base.OnEnabled();

            TopWoodBar.WoodbarButtonClicked -= OnWoodbarButtonClicked;
            TopWoodBar.WoodbarButtonClicked += OnWoodbarButtonClicked;
            TopWoodBar.RibbonButtonClicked -= OnRibbonButtonClicked;
            TopWoodBar.RibbonButtonClicked += OnRibbonButtonClicked;

            AnalyticsManager.LogLeaderboardOpen();

            _leaderBoardType = LeaderBoardType.Global;
            TopWoodBar.SetToggleButton((int)_leaderBoardType, true);
            // Drawn before the request answers, from the cached data, so the list may be empty or
            // stale until OnLeaderboardDataReceived redraws it.
            ShowLeaderboard();

            JellyServiceLocator.LeaderboardDataManager.GetLeaderboardData(OnLeaderboardDataReceived);
        }

        public override void OnDisabled()
        {
            TopWoodBar.WoodbarButtonClicked -= OnWoodbarButtonClicked;
            TopWoodBar.RibbonButtonClicked -= OnRibbonButtonClicked;

            base.OnDisabled();
        }

        private void OnLeaderboardDataReceived(LeaderboardData leaderboardData)
        {
            if (leaderboardData != null && leaderboardData.IsValid)
            {
                // ShowLeaderboard reads the manager's stored data, not this argument, so the
                // redraw relies on the manager having stored what it passed here.
                ShowLeaderboard();
            }
        }

        private void OnWoodbarButtonClicked(int buttonIndex)
        {
            // The button index is cast straight to the tab type, so the wood bar's button order
            // must match the enum's values.
            var requestedType = (LeaderBoardType)buttonIndex;
            // Clicking the tab already shown does nothing: no sound and no redraw.
            if (requestedType == _leaderBoardType)
            {
                return;
            }

            _leaderBoardType = requestedType;
            AudioManager.Instance.PlayFX(AudioManager.SoundFXType.TopMenuChange);
            ShowLeaderboard();
        }

        private void OnRibbonButtonClicked()
        {
            // Close yields an enumerator, so it runs as a coroutine through the service.
            CoroutineService.StartCoroutine(TopWoodBar.Close(string.Empty));
        }

        private void ShowLeaderboard()
        {
            LeaderboardData leaderboardData = JellyServiceLocator.LeaderboardDataManager.LeaderboardData;

            // Reset first, so missing data, a missing list or a missing position leaves an empty
            // list with no own row.
            _players = new SimplePlayer[0];
            _selectedIndex = -1;

            if (leaderboardData != null)
            {
                bool isGlobal = _leaderBoardType == LeaderBoardType.Global;
                SimplePlayer[] players = isGlobal ? leaderboardData.GlobalHighScores : leaderboardData.FriendScores;
                _players = players ?? new SimplePlayer[0];

                if (leaderboardData.LeaderboardPosition != null)
                {
                    // The position is used as a row index, so it must count from 0 in the same
                    // list.
                    _selectedIndex = isGlobal ? leaderboardData.LeaderboardPosition.GlobalPosition : leaderboardData.LeaderboardPosition.FriendsPosition;
                }
            }

            // Null entries are skipped; if no player has positive rank points the top stays 0.
            _topRankPoints = 0;
            foreach (SimplePlayer player in _players)
            {
                if (player != null && player.RankPoints > _topRankPoints)
                {
                    _topRankPoints = player.RankPoints;
                }
            }

            // The selected index can lie past the list's end, and GetPlayer then serves the
            // player's own row for it.
            View.ShowList(_players.Length, _selectedIndex);
        }

        private void OnItemNeedRefresh(LeaderBoardItem item, bool isOverlay)
        {
            SimplePlayer player = GetPlayer(item.Index);
            if (player == null)
            {
                return;
            }

            // A player with 1500 points under a top of 3000 gets a bar of 0.5; a top of 0 gives
            // every bar 0, which avoids dividing by zero.
            float rankPercentage = _topRankPoints > 0 ? (float)player.RankPoints / _topRankPoints : 0f;
            item.Refresh(player, rankPercentage);
        }

        private SimplePlayer GetPlayer(int index)
        {
            if (index >= 0 && index < _players.Length)
            {
                return _players[index];
            }

            // The player's own row, below the listed players.
            return index == _selectedIndex ? GameManager.Instance.PlayerMetadata : null;
        }

        private void OnItemClicked(SimplePlayer player, int index)
        {
            // Rows with no player are not logged.
            if (player == null)
            {
                return;
            }

            AnalyticsManager.LogLeaderboardViewIsland(player, index);
        }
    }
}
