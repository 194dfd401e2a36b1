// Stand-in for the ad SDK's banner wrapper: a type only, since AdsManager only declares a field of it.
public class DordevelBannerWrapper { }
