/*
 * Exposes Actor_Item rows by id or as a full list, forwarding both calls to a private
 * Actor_ItemModelImpl.
 */
using System.Collections.Generic;

namespace LocalModels.Model
{
    public class Actor_ItemModel
    {
        private ModelImpl.Actor_ItemModelImpl modelImpl = new ModelImpl.Actor_ItemModelImpl();

        public LocalModels.Bean.Actor_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Actor_Item> GetAllElements()
        {
            // The impl method is named GetAllElement, singular.
            return modelImpl.GetAllElement();
        }
    }
}
