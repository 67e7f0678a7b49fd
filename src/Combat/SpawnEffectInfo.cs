/*
 * Pairs effect values with the ids of the fighter causing the effect and the fighter receiving it.
 */
using TypeDefs.Character;

namespace TypeDefs.Combat
{
    public class SpawnEffectInfo
    {
        public SpawnEffectInfo()
        {

        }

        public int owner;
        public int aim;
        public EValsBase values;
    }
}
