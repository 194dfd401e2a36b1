namespace Dordevel.Environments
{
    /// <summary>
    /// Handlers get the raising object as an untyped sender.
    /// </summary>
    public delegate void CollectibleEventHandler(object aSender);
    public delegate void ObjectPassedEventHandler(object aSender);
    public delegate void CheckpointCameraPresetsEventHandler(object aSender);

    public enum EOffsetMode
    {
        ADD,
        REPLACE
    }
}
