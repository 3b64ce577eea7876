/*
 * Specializes LocalModel for Level_Item: GetBuilder returns a new Level_Item, and GetBeanKey
 * returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class Level_ItemModelImpl : LocalModel<LocalModels.Bean.Level_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Level_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.Level_Item bean)
		{
			return bean.ID;
		}
	}
}
