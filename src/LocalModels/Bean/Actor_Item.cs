//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	/// <summary>
	/// Row type for the Actor_Item table. One instance holds one record, and readImpl fills its
	/// properties.
	/// </summary>
	public class Actor_Item :LocalModels.Bean.LocalBean
	{
		/// <summary>
		/// GetFilename returns this name. It is static and readonly, so every instance reports the
		/// same data file.
		/// </summary>
		public static readonly string data_file = "Actor_Item";
		
		public int ID{ get; set; }

		public string Icon{ get; set; }

		public string Prefab{ get; set; }

		public int Hp{ get; set; }

		public float MoveSpeed{ get; set; }

		public int AttackDamage{ get; set; }

		public float AttackDistance{ get; set; }

		public float AttackInterval{ get; set; }

		public string AttributeAddition{ get; set; }

		public int Weight{ get; set; }

		public string IdleAni{ get; set; }

		public string MoveAni{ get; set; }


		/// <summary>
		/// Reads twelve values in a fixed order, with ints, floats and readLocalString results
		/// mixed by column. Each call's result goes into the property on its line, so moving a line
		/// or changing a read type shifts every later value. Always returns true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			Icon = readLocalString();
			Prefab = readLocalString();
			Hp = readInt();
			MoveSpeed = readFloat();
			AttackDamage = readInt();
			AttackDistance = readFloat();
			AttackInterval = readFloat();
			this.AttributeAddition = readLocalString();
			Weight = readInt();
			IdleAni = readLocalString();
			MoveAni = readLocalString();
			return true;
		}

        /// <summary>
        /// Returns a new, empty Actor_Item. Its properties keep their defaults until readImpl runs
        /// on it.
        /// </summary>
        public override LocalBean createBean()
        {
            return new Actor_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
