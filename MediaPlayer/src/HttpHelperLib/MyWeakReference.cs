using System;

namespace HttpHelperLib
{
    /// <summary>
    /// A weak reference to a T: it does not keep its target alive.
    /// </summary>
    public class MyWeakReference<T> where T : class
    {
        private readonly WeakReference m_Reference;

        public MyWeakReference(T pTarget)
        {
            m_Reference = new WeakReference(pTarget);
        }

        /// <summary>
        /// The target, or null once it has been collected
        /// </summary>
        public T Target
        {
            get { return m_Reference.Target as T; }
        }
    }
}
