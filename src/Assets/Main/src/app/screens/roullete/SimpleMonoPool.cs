using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// Pool of copies of one component's object. Released items wait inactive under the default
    /// parent; when none is left, expandBy new copies are made.
    /// </summary>
    public class SimpleMonoPool<T> where T : Component
    {
        private readonly T m_Prefab;
        private readonly Transform m_Parent;
        private readonly int m_ExpandBy;
        private readonly Stack<T> m_Free = new Stack<T>();
        private Action<T> m_CommonInit;

        public SimpleMonoPool(T prefab, Transform parent, int initialCount, int expandBy)
        {
            m_Prefab = prefab;
            m_Parent = parent;
            m_ExpandBy = Math.Max(1, expandBy);
            Expand(initialCount);
        }

        /// <summary>
        /// Runs on every item that Get hands out, before the item's own init.
        /// </summary>
        public void SetCommonInitFunctions(Action<T> commonInit)
        {
            m_CommonInit = commonInit;
        }

        public T Get(Action<T> init = null)
        {
            return Get(m_Parent, init);
        }

        public T Get(Transform parent, Action<T> init = null)
        {
            if (m_Free.Count == 0)
            {
                Expand(m_ExpandBy);
            }

            T item = m_Free.Pop();
            item.transform.SetParent(parent);
            item.gameObject.SetActive(true);
            if (m_CommonInit != null)
            {
                m_CommonInit(item);
            }
            if (init != null)
            {
                init(item);
            }
            return item;
        }

        public void Release(T item)
        {
            item.gameObject.SetActive(false);
            item.transform.SetParent(m_Parent);
            m_Free.Push(item);
        }

        private void Expand(int count)
        {
            for (int i = 0; i < count; i++)
            {
                T item = UnityEngine.Object.Instantiate(m_Prefab, m_Parent);
                item.gameObject.SetActive(false);
                m_Free.Push(item);
            }
        }
    }
}
