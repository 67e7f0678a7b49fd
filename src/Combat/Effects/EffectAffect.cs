/*
 * Records one effect's HP change: the owner's ID, the signed delta and the aim's ID.
 */
using TypeDefs.Utils;

namespace TypeDefs.Combat.Effects
{
    [System.Serializable]
    public class EffectAffect : Serializable<EffectAffect>
    {
        public int owner;
        public int deltaHP; // delta HP
        public int aim;
    }
}
