//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	public class Language_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "Language_Item";
		
		/// <summary>
		/// Property names here are lowercase, unlike the other tables. Code that refers to them
		/// must use id, des, english and chinese exactly as written.
		/// </summary>
		public int id{ get; set; }

		public string des{ get; set; }

		public string english{ get; set; }

		public string chinese{ get; set; }


		/// <summary>
		/// Reads the int id, then three strings in the order des, english, chinese. Returns true.
		/// </summary>
		protected override bool readImpl(){
			id = readInt();
			des = readLocalString();
			english = readLocalString();
			chinese = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new Language_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
