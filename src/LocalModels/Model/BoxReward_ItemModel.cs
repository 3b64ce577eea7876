/*
 * Exposes BoxReward_Item rows by id or as a full list, forwarding both calls to a private
 * BoxReward_ItemModelImpl.
 */
using System.Collections.Generic;

namespace LocalModels.Model
{
    public class BoxReward_ItemModel
    {
        private ModelImpl.BoxReward_ItemModelImpl modelImpl = new ModelImpl.BoxReward_ItemModelImpl();

        public LocalModels.Bean.BoxReward_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.BoxReward_Item> GetAllElements()
        {
            // The impl method is named GetAllElement, singular.
            return modelImpl.GetAllElement();
        }
    }
}
