/*
 * Exposes Language_Config records through a private Language_ConfigModelImpl. GetElementById and
 * GetAllElements add no logic of their own and simply forward the call.
 */
using System.Collections.Generic;
using UnityEngine;
using LocalModels.ModelImpl;

namespace LocalModels.Model
{
    public class Language_ConfigModel
    {
        private Language_ConfigModelImpl modelImpl = new Language_ConfigModelImpl();

        public LocalModels.Bean.Language_Config GetElementById(int id)
        {
            return modelImpl.GetElementById(id);
        }

        public IList<LocalModels.Bean.Language_Config> GetAllElements()
        {
            return modelImpl.GetAllElement();
        }

    }
}
