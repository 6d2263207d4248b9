// Stand-in for the mobile ads SDK's types (GoogleMobileAds.Api) that the game's ad client
// interfaces name. Nothing in the game shows ads, so they have no members.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
