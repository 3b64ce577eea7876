/*
 * Hands out one model object per table type, ten in all, each behind its own getter. Each getter
 * creates its model on the first call and returns that same instance on every later call, so
 * callers of one manager share one model and whatever loading it does. A second LocalModelManager
 * keeps its own separate set of instances.
 */
using LocalModels.Model;

namespace LocalModels
{
    public class LocalModelManager
    {
        /// <summary>
        /// Each field stays null until its getter first runs, and nothing in this class sets it
        /// back to null.
        /// </summary>
        private BoxReward_ItemModel BoxReward_ItemModelInstance;
		private Language_ItemModel Language_ItemModelInstance;
		private Actor_ItemModel Actor_ItemModelInstance;
		private Enemy_ItemModel Enemy_ItemModelInstance;
		private BoxReward_TempModel BoxReward_TempModelInstance;
		private Level_ItemModel Level_ItemModelInstance;
		private SignIn_ItemModel SignIn_ItemModelInstance;
		private Language_ConfigModel Language_ConfigModelInstance;
		private Task_ItemModel Task_ItemModelInstance;
		private BoxReward_RewardModel BoxReward_RewardModelInstance;
        
		/// <summary>
		/// Example: the first call finds the field null, creates a BoxReward_ItemModel and stores
		/// it; a second call skips creation and returns the stored object.
		/// </summary>
		public BoxReward_ItemModel GetBoxReward_ItemModelInstance()
		{
			if (BoxReward_ItemModelInstance == null)
			{
				BoxReward_ItemModelInstance = new BoxReward_ItemModel();
			}

			return BoxReward_ItemModelInstance;	
		}

		public Language_ItemModel GetLanguage_ItemModelInstance()
		{
			if (Language_ItemModelInstance == null)
			{
				Language_ItemModelInstance = new Language_ItemModel();
			}

			return Language_ItemModelInstance;	
		}

		public Actor_ItemModel GetActor_ItemModelInstance()
		{
			if (Actor_ItemModelInstance == null)
			{
				Actor_ItemModelInstance = new Actor_ItemModel();
			}

			return Actor_ItemModelInstance;	
		}

		public Enemy_ItemModel GetEnemy_ItemModelInstance()
		{
			if (Enemy_ItemModelInstance == null)
			{
				Enemy_ItemModelInstance = new Enemy_ItemModel();
			}

			return Enemy_ItemModelInstance;	
		}

		public BoxReward_TempModel GetBoxReward_TempModelInstance()
		{
			if (BoxReward_TempModelInstance == null)
			{
				BoxReward_TempModelInstance = new BoxReward_TempModel();
			}

			return BoxReward_TempModelInstance;	
		}

		public Level_ItemModel GetLevel_ItemModelInstance()
		{
			if (Level_ItemModelInstance == null)
			{
				Level_ItemModelInstance = new Level_ItemModel();
			}

			return Level_ItemModelInstance;	
		}

		public SignIn_ItemModel GetSignIn_ItemModelInstance()
		{
			if (SignIn_ItemModelInstance == null)
			{
				SignIn_ItemModelInstance = new SignIn_ItemModel();
			}

			return SignIn_ItemModelInstance;	
		}

		/// <summary>
		/// Kept apart from the Language_ItemModel getter: the two models wrap different row types,
		/// Language_Config and Language_Item.
		/// </summary>
		public Language_ConfigModel GetLanguage_ConfigModelInstance()
		{
			if (Language_ConfigModelInstance == null)
			{
				Language_ConfigModelInstance = new Language_ConfigModel();
			}

			return Language_ConfigModelInstance;	
		}

		public Task_ItemModel GetTask_ItemModelInstance()
		{
			if (Task_ItemModelInstance == null)
			{
				Task_ItemModelInstance = new Task_ItemModel();
			}

			return Task_ItemModelInstance;	
		}

		/// <summary>
		/// A new table type needs both a field and a getter like this, since nothing else in the
		/// class lists the models.
		/// </summary>
		public BoxReward_RewardModel GetBoxReward_RewardModelInstance()
		{
			if (BoxReward_RewardModelInstance == null)
			{
				BoxReward_RewardModelInstance = new BoxReward_RewardModel();
			}

			return BoxReward_RewardModelInstance;	
		}
	}
}
