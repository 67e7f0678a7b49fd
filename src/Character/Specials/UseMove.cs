/*
 * Data for one use of a special move: move id, owner and aim numbers, a result flag, the move type
 * and its level.
 */
using System;

using TypeDefs.Combat;
using TypeDefs.Utils;
using TypeDefs.Resources;
using TypeDefs.General;

namespace TypeDefs.Character.Specials
{
    [Serializable]
    public class UseMove : Serializable<UseMove>
    {
        public string moveID;
        public int owner;
        public int aim;
        public bool result;
        public SMInfo.SMType type;
        public int level;

        public UseMove()
        {

        }
    }

}
