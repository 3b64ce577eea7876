/*
 * Forwards Language_Item lookups to a Language_ItemModelImpl created per instance. Whatever the
 * impl returns for an id or for the full list reaches the caller unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Language_ItemModel
    {
        private Language_ItemModelImpl modelImpl = new Language_ItemModelImpl();

        public LocalModels.Bean.Language_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Language_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
