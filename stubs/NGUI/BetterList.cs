// Stand-in for NGUI's BetterList<T>: a list read by index up to size; a foreach over it goes on when the loop removes items.
using System.Collections.Generic;

public class BetterList<T>
{
	List<T> m_items = new List<T>();

	public int size { get { return m_items.Count; } }

	public T this[int i] { get { return m_items[i]; } }

	public void Add(T item) { m_items.Add(item); }

	public bool Remove(T item) { return m_items.Remove(item); }

	public void RemoveAt(int index) { m_items.RemoveAt(index); }

	public void Clear() { m_items.Clear(); }

	/// <summary>Walks the items by index, so removing one inside the loop does not throw.</summary>
	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < m_items.Count; ++i)
			yield return m_items[i];
	}
}
