/// <summary>
/// Handlers get the raising segment as an untyped sender.
/// </summary>
public delegate void SegmentEventHandler(object aSender);
