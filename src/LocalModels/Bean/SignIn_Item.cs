//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class SignIn_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "SignIn_Item";
		
		public int ID{ get; set; }

		/// <summary>
		/// Name and Des are ints, not text, unlike the string Name and Des columns in other tables.
		/// </summary>
		public int Name{ get; set; }

		public int Des{ get; set; }

		public int RewardType{ get; set; }

		public string RewardValue{ get; set; }

		/// <summary>
		/// VideoDes is also read as an int.
		/// </summary>
		public int VideoDes{ get; set; }

		public string RewardIcon{ get; set; }


		/// <summary>
		/// Reads four ints, the RewardValue string, one more int and the RewardIcon string, in that
		/// order. Each later property depends on the earlier reads staying in place. Returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			Name = readInt();
			Des = readInt();
			this.RewardType = readInt();
			RewardValue = readLocalString();
			VideoDes = readInt();
			RewardIcon = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new SignIn_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
