/*
 * Names, by id, the fighter acting in a turn and the fighter it targets.
 */
using System;
using TypeDefs.Utils;

namespace TypeDefs.Combat
{
    [Serializable]
    public class PlayerTurn : Serializable<PlayerTurn>
    {
        public int playerID;
        public int aimID;

        public override string ToString()
        {
            return string.Format("PlayerTurn: {0} -> {1}", playerID, aimID);
        }
    }
}
