//自动生成的代码,不允许手动修改
using UnityEngine;

namespace LocalModels.Bean
{
	/// <summary>
	/// One record of the Enemy_Item table. Its twenty-one properties are set only by readImpl.
	/// </summary>
	public class Enemy_Item :LocalModels.Bean.LocalBean
	{
		public static readonly string data_file = "Enemy_Item";
		
		public int ID{ get; set; }

		public int Type{ get; set; }

		public float AttackAngle{ get; set; }

		public float AttackDistance{ get; set; }

		public float VisualAngle{ get; set; }

		public float VisualDistance{ get; set; }

		/// <summary>
		/// VisualDistance, VisualDistance1 and VisualDistance2 are three separate float columns,
		/// read one after another.
		/// </summary>
		public float VisualDistance1{ get; set; }

		public float VisualDistance2{ get; set; }

		public float ListenRangeA{ get; set; }

		public float ListenRangeB{ get; set; }

		public int Hp{ get; set; }

		public float MoveSpeed{ get; set; }

		public float SearchSpeed{ get; set; }

		public float VigilanceMoveSpeed{ get; set; }

		public float PreDistance{ get; set; }

		public int AttackDamage{ get; set; }

		public float AttackCD{ get; set; }

		/// <summary>
		/// Reward keeps the raw string that was read. Nothing here parses it.
		/// </summary>
		public string Reward{ get; set; }

		public string IdleAni{ get; set; }

		public string MoveAni{ get; set; }

		public string AttackAni{ get; set; }


		/// <summary>
		/// Reads twenty-one values in this exact order: two ints, eight floats, the int Hp, four
		/// floats, the int AttackDamage, the float AttackCD, then four readLocalString values.
		/// Adding, removing or retyping one read misaligns everything after it. Always returns
		/// true.
		/// </summary>
		protected override bool readImpl(){
			ID = readInt();
			Type = readInt();
			AttackAngle = readFloat();
			AttackDistance = readFloat();
			VisualAngle = readFloat();
			VisualDistance = readFloat();
			VisualDistance1 = readFloat();
			VisualDistance2 = readFloat();
			ListenRangeA = readFloat();
			ListenRangeB = readFloat();
			Hp = readInt();
			MoveSpeed = readFloat();
			SearchSpeed = readFloat();
			VigilanceMoveSpeed = readFloat();
			PreDistance = readFloat();
			AttackDamage = readInt();
			AttackCD = readFloat();
			Reward = readLocalString();
			IdleAni = readLocalString();
			MoveAni = readLocalString();
			AttackAni = readLocalString();
			return true;
		}

        public override LocalBean createBean()
        {
            return new Enemy_Item();
        }

        public override string GetFilename()
        {
            return data_file;
        }
	}
}
