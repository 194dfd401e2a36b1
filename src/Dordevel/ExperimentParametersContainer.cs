/*
 * Serializable pair of an experiment name and the settings it applies.
 */
using System;

namespace Dordevel
{
    [Serializable]
    public class ExperimentParametersContainer
    {
        public string ExperimentName;

        public GameSettings CustomGameSettings; 
    }
}
