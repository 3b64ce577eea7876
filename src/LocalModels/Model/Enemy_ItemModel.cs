/*
 * Thin front for Enemy_Item data. Each instance owns its own Enemy_ItemModelImpl, and both public
 * methods return that object's results as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Enemy_ItemModel
    {
        private Enemy_ItemModelImpl modelImpl = new Enemy_ItemModelImpl();

        public LocalModels.Bean.Enemy_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Enemy_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
