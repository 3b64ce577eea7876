//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	/// <summary>
	/// One record of the Language_Config table.
	/// </summary>
	public class Language_Config :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "Language_Config";
		
		public int ID{ get; set; }

		/// <summary>
		/// EnumIndex is its own int column, separate from ID. Nothing in this class links the two.
		/// </summary>
		public int EnumIndex{ get; set; }

		public string Name{ get; set; }

		public string NationalFlag{ get; set; }

		public string Font{ get; set; }


		/// <summary>
		/// Reads ID and EnumIndex as ints, then Name, NationalFlag and Font as strings, in that
		/// order. Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			EnumIndex = readInt();
			Name = readLocalString();
			NationalFlag = readLocalString();
			Font = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new Language_Config();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
