/*
 * Specializes LocalModel for Language_Item, keyed by the lowercase id field rather than ID.
 */
namespace LocalModels.ModelImpl
{
	public class Language_ItemModelImpl : LocalModel<LocalModels.Bean.Language_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Language_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.Language_Item bean)
		{
			return bean.id;
		}
	}
}
