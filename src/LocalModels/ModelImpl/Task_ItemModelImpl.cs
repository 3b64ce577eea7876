/*
 * Specializes LocalModel for Task_Item: GetBuilder returns a new Task_Item, and GetBeanKey returns
 * ID.
 */
namespace LocalModels.ModelImpl
{
	public class Task_ItemModelImpl : LocalModel<LocalModels.Bean.Task_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Task_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.Task_Item bean)
		{
			return bean.ID;
		}
	}
}
