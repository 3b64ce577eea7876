/*
 * Specializes LocalModel for BoxReward_Item: GetBuilder returns a new BoxReward_Item, and
 * GetBeanKey returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class BoxReward_ItemModelImpl : LocalModel<LocalModels.Bean.BoxReward_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.BoxReward_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.BoxReward_Item bean)
		{
			return bean.ID;
		}
	}
}
