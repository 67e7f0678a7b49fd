/*
 * Tower-related character flags and a fight counter, all starting false or zero.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Character
{
    [Serializable]
    public class CharacterTowerSpecific : Serializable<CharacterTowerSpecific>
    {
        public bool donated;
        public bool inTower;
        public int fightsCount;

        public CharacterTowerSpecific()
        {
            donated = false;
            inTower = false;
            fightsCount = 0;
        }

    }
}
