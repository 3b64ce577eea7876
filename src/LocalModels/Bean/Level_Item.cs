//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class Level_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "Level_Item";
		
		public int ID{ get; set; }

		public string Prefab{ get; set; }

		/// <summary>
		/// RewardGold is a string, not a number. Any numeric use needs parsing outside this class.
		/// </summary>
		public string RewardGold{ get; set; }

		public string Enemy{ get; set; }

		/// <summary>
		/// IsRewardLevel and IsKey are read as plain ints, not booleans, so callers test them
		/// against numbers.
		/// </summary>
		public int IsRewardLevel{ get; set; }

		public int RewardMultiple{ get; set; }

		public int IsKey{ get; set; }


		/// <summary>
		/// Seven reads: the int ID, three strings, then three ints. The order must match the stored
		/// columns. Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			Prefab = readLocalString();
			RewardGold = readLocalString();
			Enemy = readLocalString();
			IsRewardLevel = readInt();
			RewardMultiple = readInt();
			IsKey = readInt();
			return true;
		}

        public override LocalBean createBean()
        {
            return new Level_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
