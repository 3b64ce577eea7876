//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class BoxReward_Temp :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "BoxReward_Temp";
		
		public int ID{ get; set; }

		public string RewardInfo{ get; set; }


		/// <summary>
		/// Reads an int ID and then the RewardInfo string, in that order. It always reports success
		/// by returning true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			RewardInfo = readLocalString();
			return true;
		}

        /// <summary>
        /// Produces a new, empty BoxReward_Temp that the caller fills.
        /// </summary>
        public override LocalBean createBean()
        {
            return new BoxReward_Temp();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
