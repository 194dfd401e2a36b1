/*
 * Serializable record of stars earned for one level id.
 */
using System;

namespace Dordevel
{
    [Serializable]
    public class LevelProgress
    {
        public int LevelId;

        public int StarsEarned;
    } 
}
