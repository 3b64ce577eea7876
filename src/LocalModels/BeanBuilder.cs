namespace LocalModels
{
    /// <summary>
    /// What a model needs from a bean to load its table: fresh rows and the table's file name.
    /// </summary>
    public abstract class BeanBuilder
    {
        public abstract LocalModels.Bean.LocalBean createBean();

        public abstract string GetFilename();
    }
}
