/*
 * Serializable slot background states: inactive is 0, active is 1 and done is 2.
 */
using System;
using CasualUtilities;

namespace TELVOVIO.Engine
{
    [Serializable]
    public enum SlotBG
    {
        inactive = 0, active = 1, done=2 
    }

}
