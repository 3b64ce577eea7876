/*
 * Specializes LocalModel for Language_Config: GetBuilder returns a new Language_Config, and
 * GetBeanKey returns ID.
 */
namespace LocalModels.ModelImpl
{
	public class Language_ConfigModelImpl : LocalModel<LocalModels.Bean.Language_Config,int>	
	{

		protected override BeanBuilder GetBuilder()
		{
			return new LocalModels.Bean.Language_Config();
		}

		protected override int GetBeanKey(LocalModels.Bean.Language_Config bean)
		{
			return bean.ID;
		}
	}
}
