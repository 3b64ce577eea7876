/*
 * Specializes LocalModel for SignIn_Item: GetBuilder returns a new SignIn_Item, and GetBeanKey
 * returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class SignIn_ItemModelImpl : LocalModel<LocalModels.Bean.SignIn_Item,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.SignIn_Item();
		}

		protected override int GetBeanKey(LocalModels.Bean.SignIn_Item bean)
		{
			return bean.ID;
		}
	}
}
