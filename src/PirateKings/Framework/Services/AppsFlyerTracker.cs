using PirateKings;
using System.Collections.Generic;

namespace PirateKings.Framework.Services {
  /// <summary>
  /// Implementation of <seealso cref="UserTrackerBase"/> to track usage and actions made by the users
  /// </summary>
  public class AppsFlyerTracker : UserTrackerBase {

    public AppsFlyerTracker() {
    }

    protected override void SendRichEvent(string eventName, Dictionary<string, string> values) {
      // Events sent before the manager is initialized are dropped, not queued.
      if (!JellyTools.JellyServiceLocator.AppsFlyerManager.IsInitialized) return;
      JellyTools.JellyServiceLocator.AppsFlyerManager.TrackRichEvent(eventName, values);
    }

    protected override void SendEvent(string eventName) {
      // Plain events are sent as rich events with no values.
      SendRichEvent(eventName, new Dictionary<string, string>());
    }
  }
}
