/*
 * Gives typed access to BoxReward_Reward records by passing each call to a
 * BoxReward_RewardModelImpl that every model instance creates for itself. Both methods return the
 * impl's result unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class BoxReward_RewardModel
    {
        private BoxReward_RewardModelImpl modelImpl = new BoxReward_RewardModelImpl();

        public LocalModels.Bean.BoxReward_Reward GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        /// <summary>
        /// Calls the impl's singular GetAllElement and returns whatever list it gives back.
        /// </summary>
        public IList<LocalModels.Bean.BoxReward_Reward> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
