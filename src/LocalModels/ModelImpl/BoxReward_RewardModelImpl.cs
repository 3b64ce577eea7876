/*
 * Specializes LocalModel for BoxReward_Reward: GetBuilder returns a new BoxReward_Reward, and
 * GetBeanKey returns its ID.
 */
namespace LocalModels.ModelImpl
{
	public class BoxReward_RewardModelImpl : LocalModel<LocalModels.Bean.BoxReward_Reward,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.BoxReward_Reward();
		}

		protected override int GetBeanKey(LocalModels.Bean.BoxReward_Reward bean)
		{
			return bean.ID;
		}
	}
}
