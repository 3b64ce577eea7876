//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class Task_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "Task_Item";
		
		public int ID{ get; set; }

		public string TaskName{ get; set; }

		public int Type{ get; set; }

		/// <summary>
		/// Total is an int column, read right after Type.
		/// </summary>
		public int Total{ get; set; }

		public string Des{ get; set; }

		public int RewardType{ get; set; }

		public string RewardValue{ get; set; }


		/// <summary>
		/// Types alternate: int ID, string TaskName, int Type and Total, string Des, int
		/// RewardType, string RewardValue. Keeping this order keeps each value in its own property.
		/// Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			TaskName = readLocalString();
			Type = readInt();
			Total = readInt();
			Des = readLocalString();
			this.RewardType = readInt();
			RewardValue = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new Task_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
