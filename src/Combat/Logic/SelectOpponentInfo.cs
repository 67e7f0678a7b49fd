/*
 * Carries one opponent choice: who is choosing, the IDs they may pick from, and the pick.
 */
using System.Collections.Generic;
using System.Text;
using TypeDefs.Character;
using TypeDefs.Utils;

namespace TypeDefs.Combat.Logic
{
    [System.Serializable]
    public class SelectOpponentInfo : Serializable<SelectOpponentInfo>
    {
        public int offenderID;
        public List<int> possibleOpponents;

        public int selectResult;

        /// <summary>
        /// Debug text. Nothing separates the offender from the list, and each opponent is followed
        /// by a comma: offender 1 with [3, 4] and pick 4 gives "offender: 13,4," then a tab and 4.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("offender: ");
            sb.Append(offenderID);

            if(possibleOpponents != null && possibleOpponents.Count > 0)
            {
                foreach (var opp in possibleOpponents)
                {
                    sb.Append(opp);
                    sb.Append(",");
                }    
            }

            sb.Append("\t");
            sb.Append(selectResult);
            

            return sb.ToString();
        }
    }
}
