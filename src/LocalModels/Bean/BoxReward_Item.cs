//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class BoxReward_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "BoxReward_Item";
		
		public int ID{ get; set; }

		public string RewardId{ get; set; }

		public int BestRewardId{ get; set; }


		/// <summary>
		/// Reads the int ID, then RewardId as a string, then BestRewardId as an int. This order
		/// decides which stored value goes into which property. Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			RewardId = readLocalString();
			BestRewardId = readInt();
			return true;
		}

        public override LocalBean createBean()
        {
            return new BoxReward_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
