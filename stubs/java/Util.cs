// Stand-in for the kairo framework's java.util emulation (Vector, Vector<T>).
using System.Collections;
using System.Collections.Generic;

namespace java.util
{
	public class Vector : IEnumerable
	{
		protected List<object> items_ = new List<object>();

		public int Size() { return items_.Count; }
		public void AddElement(object obj) { items_.Add(obj); }
		public object ElementAt(int index) { return items_[index]; }
		public object FirstElement() { return items_[0]; }
		public object LastElement() { return items_[items_.Count - 1]; }
		public void InsertElementAt(object obj, int index) { items_.Insert(index, obj); }
		public void SetElementAt(object obj, int index) { items_[index] = obj; }
		public void Set(object obj, int index) { items_[index] = obj; }
		public void RemoveElementAt(int index) { items_.RemoveAt(index); }
		public bool RemoveElement(object obj) { return items_.Remove(obj); }
		public void RemoveAllElements() { items_.Clear(); }
		public bool Contains(object obj) { return items_.Contains(obj); }
		public int IndexOf(object obj) { return items_.IndexOf(obj); }
		public IEnumerator GetEnumerator() { return items_.GetEnumerator(); }
	}

	public class Vector<T> : Vector, IEnumerable<T>
	{
		public void AddElement(T obj) { items_.Add(obj); }
		public void Add(T obj) { AddElement(obj); }
		public new T ElementAt(int index) { return (T)items_[index]; }
		public new T FirstElement() { return (T)items_[0]; }
		public new T LastElement() { return (T)items_[items_.Count - 1]; }
		public void InsertElementAt(T obj, int index) { items_.Insert(index, obj); }
		public void SetElementAt(T obj, int index) { items_[index] = obj; }
		public new IEnumerator<T> GetEnumerator()
		{
			foreach (object obj in items_) yield return (T)obj;
		}
	}
}
