/*
 * Wraps a private BoxReward_TempModelImpl built when the field initializes. Lookups by id and the
 * full listing go straight to it, with no checks or caching here.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class BoxReward_TempModel
    {
        private BoxReward_TempModelImpl modelImpl = new BoxReward_TempModelImpl();

        public LocalModels.Bean.BoxReward_Temp GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.BoxReward_Temp> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
