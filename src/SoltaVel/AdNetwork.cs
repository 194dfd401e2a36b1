namespace SoltaVel
{
    /// <summary>
    /// The ad networks that the SDK tokens name.
    /// </summary>
    public enum AdNetwork
    {
        AdMob,
        Unity,
        Dordevel,
        Adcolony,
        Vungle,
        Facebook,
        Chartboost,
        Tapjoy,
        Ironsource,
        Appnext,
        Mopub
    }
}
