/*
 * Gives Task_Item records to callers by forwarding to a Task_ItemModelImpl held in a private
 * field. Its results pass through unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Task_ItemModel
    {
        private Task_ItemModelImpl modelImpl = new Task_ItemModelImpl();

        public LocalModels.Bean.Task_Item GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Task_Item> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
