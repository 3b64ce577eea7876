using System.Globalization;

namespace LocalModels.Bean
{
    /// <summary>
    /// One table row: readImpl takes the row's fields one after another, in file order.
    /// </summary>
    public abstract class LocalBean : BeanBuilder
    {
        private string[] fields;
        private int index;

        public bool read(string[] fields)
        {
            this.fields = fields;
            index = 0;
            return readImpl();
        }

        protected abstract bool readImpl();

        protected int readInt()
        {
            return int.Parse(fields[index++], CultureInfo.InvariantCulture);
        }

        protected float readFloat()
        {
            return float.Parse(fields[index++], CultureInfo.InvariantCulture);
        }

        protected string readLocalString()
        {
            return fields[index++];
        }
    }
}
