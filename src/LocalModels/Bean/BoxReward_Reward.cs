//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class BoxReward_Reward :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "BoxReward_Reward";
		
		public int ID{ get; set; }

		public string RewardItemPool{ get; set; }


		/// <summary>
		/// Two reads in order: the int ID, then the RewardItemPool string. Swapping them would put
		/// the values in the wrong properties. Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			RewardItemPool = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new BoxReward_Reward();
        }

        /// <summary>
        /// Returns the static data_file name, which is the same for every instance.
        /// </summary>
        public override string GetFilename()
        {
            return data_file;
        }
	}
}
