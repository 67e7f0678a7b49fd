/*
 * Holds a character's identity, level, modifiers, SM type list and skin list. It can be built from
 * explicit values or copied from another instance.
 */
using System;
using System.Collections.Generic;
using TypeDefs;
using System.Xml.Serialization;
using TypeDefs.Utils;

namespace TypeDefs.Character
{
	[Serializable]
	public class CharacterBase : Serializable<CharacterBase>
	{
		public string uid;

		public string name;

		public int level;

		public Modifiers mfs;

        public List<SMInfo.SMType> sms;

        public List<string> skins;

		/// <summary>
		/// Builds new sms and skins lists with the same entries, so adding or removing entries on
		/// one object doesn't change the other. Expects other.sms and other.skins to be non-null.
		/// </summary>
		public CharacterBase(CharacterBase other)
		{    
			uid = other.uid;
			name = other.name;
			level = other.level;
			mfs = new Modifiers(other.mfs);
            sms = new List<SMInfo.SMType>(other.sms.Count);
			for (int i = 0; i < other.sms.Count; i++)
			{
                sms.Add(other.sms[i]);
			}
            skins = new List<string>(other.skins.Count);
            for (int i = 0; i < other.skins.Count; i++)
            {
                skins.Add(other.skins[i]);
            }
		}
            
		/// <summary>
		/// Keeps the passed mfs and sms references as they are. A null skins argument becomes a
		/// one-entry list holding "default".
		/// </summary>
		public CharacterBase(string uid, string name, int level, Modifiers mfs, List<SMInfo.SMType> sms, List<string> skins = null)
		{
			this.uid = uid;
			this.name = name;
			this.level = level;
            this.mfs = mfs;
            this.sms = sms;
            if(skins == null)
            {
                this.skins = new List<string>() { "default" };
            }
            else
            {
                this.skins = skins;
            }
		}
	}
}
