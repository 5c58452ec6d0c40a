using System.Collections.Generic;

namespace Dordevel
{
    /// <summary>
    /// A list read in rotation: each next gives the following item, back to the first after the last.
    /// </summary>
    public class ListIteratorBehaivor<T>
    {
        public List<T> list = new List<T>();

        private int index = -1;

        public int count
        {
            get { return list.Count; }
        }

        public T next
        {
            get
            {
                index = (index + 1) % list.Count;
                return list[index];
            }
        }
    }
}
