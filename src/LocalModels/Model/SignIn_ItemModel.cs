/*
 * Delegates SignIn_Item queries to its own SignIn_ItemModelImpl. The wrapper adds no filtering,
 * checks or caching to the id lookup or the full list.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class SignIn_ItemModel
    {
        private SignIn_ItemModelImpl modelImpl = new SignIn_ItemModelImpl();

        public LocalModels.Bean.SignIn_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.SignIn_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
