/*
 * Specializes LocalModel for BoxReward_Temp: GetBuilder returns a new BoxReward_Temp, and
 * GetBeanKey returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class BoxReward_TempModelImpl : LocalModel<LocalModels.Bean.BoxReward_Temp,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.BoxReward_Temp();
		}

		protected override int GetBeanKey(LocalModels.Bean.BoxReward_Temp bean)
		{
			return bean.ID;
		}
	}
}
