/*
 * Keeps one table's rows both in file order and by key, filled on the first call to GetElementById
 * or GetAllElement.
 */
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

namespace LocalModels.ModelImpl
{
    /// <summary>
    /// Loads a table once, on first use, from Resources "Data/<file>": one row a line, fields
    /// tab-separated in readImpl's order; blank lines and lines starting with # are skipped.
    /// </summary>
    public abstract class LocalModel<TBean, TKey> where TBean : LocalBean
    {
        private List<TBean> listBean;
        private Dictionary<TKey, TBean> dicBean;

        protected abstract BeanBuilder GetBuilder();

        protected abstract TKey GetBeanKey(TBean bean);

        public TBean GetElementById(TKey key)
        {
            Load();
            TBean bean;
            // An unknown key leaves bean at its default, which is null for a class row.
            dicBean.TryGetValue(key, out bean);
            return bean;
        }

        public IList<TBean> GetAllElement()
        {
            Load();
            return listBean;
        }

        private void Load()
        {
            // listBean being set marks the table as loaded, so the file is read at most once per
            // model.
            if (listBean != null)
            {
                return;
            }
            listBean = new List<TBean>();
            dicBean = new Dictionary<TKey, TBean>();
            BeanBuilder builder = GetBuilder();
            TextAsset asset = Resources.Load<TextAsset>("Data/" + builder.GetFilename());
            foreach (string line in asset.text.Split('\n'))
            {
                // Dropping a trailing carriage return lets files with Windows line ends parse the
                // same way.
                string row = line.TrimEnd('\r');
                if (row.Length == 0 || row[0] == '#')
                {
                    continue;
                }
                TBean bean = (TBean)builder.createBean();
                bean.read(row.Split('\t'));
                listBean.Add(bean);
                // A repeated key keeps the later row in the dictionary, while both rows stay in
                // the list.
                dicBean[GetBeanKey(bean)] = bean;
            }
        }
    }
}
