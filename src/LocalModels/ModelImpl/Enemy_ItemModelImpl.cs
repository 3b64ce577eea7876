/*
 * Specializes LocalModel for Enemy_Item: GetBuilder returns a new Enemy_Item, and GetBeanKey
 * returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class Enemy_ItemModelImpl : LocalModel<LocalModels.Bean.Enemy_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Enemy_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.Enemy_Item bean)
		{
			return bean.ID;
		}
	}
}
