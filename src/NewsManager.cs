using System;
using System.Collections.Generic;
using JellyTools;
using UnityEngine;

/// <summary>
/// The player's news (attacked, robbed, defended, promotions): the news of the login and those every server answer
/// brings while playing, sorted newest first, with how many are unread since the player last read them.
/// Raises Initialized each time news were processed.
/// </summary>
public class NewsManager : JellySingleton<NewsManager, NewsManager>
{
    private const string LAST_READ_TIME_KEY = "NewsLastReadTime";

    private readonly List<INewsItem> _news = new List<INewsItem>();
    private CKMClient _subscribedClient;

    public event Action Initialized;

    public bool IsInit { get; private set; }

    public INewsItem[] SortedNews { get; private set; }

    // Every news of the session, newest first
    public IList<INewsItem> AllNews
    {
        get { return _news; }
    }

    public int AmountUnread { get; private set; }

    public int UnreadNewsCount
    {
        get { return AmountUnread; }
    }

    public bool ReceivedWhilePlaying { get; private set; }

    // Seconds since the player last read his news
    public double TimeSinceLastRead
    {
        get { return (DateTime.Now - LastReadTime).TotalSeconds; }
    }

    private DateTime LastReadTime
    {
        get
        {
            long ticks;
            return long.TryParse(PlayerPrefs.GetString(LAST_READ_TIME_KEY, "0"), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
        }
    }

    public override void Init()
    {
        SortedNews = new INewsItem[0];
    }

    public void ProcessNews(NewsItem[] news, bool receivedWhilePlaying)
    {
        SubscribeToServerResponses();

        if (!receivedWhilePlaying)
        {
            _news.Clear();
        }

        var batch = new List<INewsItem>();
        if (news != null)
        {
            batch.AddRange(news);
        }

        // The news just processed: the login's, or the ones a server answer brought while playing
        batch.Sort((a, b) => b.LocalEventTime.CompareTo(a.LocalEventTime));
        SortedNews = batch.ToArray();
        _news.InsertRange(0, batch);
        ReceivedWhilePlaying = receivedWhilePlaying;

        DateTime lastRead = LastReadTime;
        AmountUnread = 0;
        foreach (INewsItem item in _news)
        {
            if (item.LocalEventTime > lastRead)
            {
                AmountUnread++;
            }
        }

        IsInit = true;
        Debugger.Log(string.Format("NewsManager: {0} news, {1} unread, while playing: {2}", _news.Count, AmountUnread, receivedWhilePlaying));

        if (Initialized != null)
        {
            Initialized();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (_subscribedClient != null)
        {
            _subscribedClient.OnServerResponse -= OnServerResponse;
        }
    }

    private void SubscribeToServerResponses()
    {
        CKMClient client = JellyServiceLocator.CkmClient;
        if (client == null || client == _subscribedClient)
        {
            return;
        }

        if (_subscribedClient != null)
        {
            _subscribedClient.OnServerResponse -= OnServerResponse;
        }

        _subscribedClient = client;
        _subscribedClient.OnServerResponse += OnServerResponse;
    }

    private void OnServerResponse(BaseServerResponse response)
    {
        if (response.News != null && response.News.Length > 0)
        {
            ProcessNews(response.News, true);
        }
    }
}
