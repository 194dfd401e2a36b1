// Stand-in for the ad SDK's native ad wrapper: a type only, since AdsManager only declares a field of it.
public class DordevelNativeWrapper { }
