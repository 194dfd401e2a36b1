/// <summary>
/// Declared only: AnalyticsFactory never creates one.
/// </summary>
public class DummyNetwork { }
