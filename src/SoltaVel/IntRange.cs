using System;

namespace SoltaVel
{
    [Serializable]
    public class IntRange
    {
        public int min;

        public int max;
    }
}
