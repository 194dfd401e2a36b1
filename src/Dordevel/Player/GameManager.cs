/*
 * Delegate types for player events; collision handlers receive the obstacle's ID string.
 */
namespace Dordevel.Player
{
    public delegate void PlayerCollisionEventHandler(string obstacleID);
    public delegate void PlayerEventHandler();
}
