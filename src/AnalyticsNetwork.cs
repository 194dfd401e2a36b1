public enum AnalyticsNetwork
{
    Amplitude,
    Facebook,
    Dordevel
}
