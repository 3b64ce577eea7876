/*
 * Specializes LocalModel for Actor_Item: GetBuilder returns a new Actor_Item, and GetBeanKey
 * returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class Actor_ItemModelImpl : LocalModel<LocalModels.Bean.Actor_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Actor_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.Actor_Item bean)
		{
			return bean.ID;
		}
	}
}
