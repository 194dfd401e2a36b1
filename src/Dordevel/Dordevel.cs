namespace Dordevel
{
    /// <summary>
    /// Handlers get the raising object as an untyped sender.
    /// </summary>
    public delegate void GameStateEventHandler(object aSender);
    public delegate void UserPropertyEventHeader(object aSender);
}
