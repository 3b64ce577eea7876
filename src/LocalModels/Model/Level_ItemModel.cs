/*
 * Level_Item access layer. Both methods call straight into a private Level_ItemModelImpl created
 * when the object is constructed, and return its results.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Level_ItemModel
    {
        private Level_ItemModelImpl modelImpl = new Level_ItemModelImpl();

        public LocalModels.Bean.Level_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Level_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
