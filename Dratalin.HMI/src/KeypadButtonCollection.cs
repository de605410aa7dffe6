/*
 * Keeps keypad buttons in an ArrayList and forwards IList calls to it. Each indexer set, Add,
 * Insert, Remove, RemoveAt and Clear first changes the list and then raises Changed, so a listener
 * sees the new contents. Reads such as Count, Contains, IndexOf and enumeration raise nothing.
 */
using System;
using System.Collections;

namespace Dratalin.HMI
{
	/// <summary>
	/// Represents a collection of keypad buttons
	/// </summary>
	public class KeypadButtonCollection:IList
	{
		private ArrayList m_List;

		public KeypadButtonCollection()
		{
			m_List = new ArrayList();
		}

		object IList.this[int index]
		{
			get
			{
				return m_List[index];
			}
			set
			{
				// Throws InvalidCastException for anything but a KeypadButton; Add and Insert do
				// not check the type.
				m_List[index] = (KeypadButton)value;
				if (Changed != null)
					Changed(this, null);
			}
		}

		public int Count
		{
			get
			{
				return m_List.Count;
			}
		}

		#region ICollection Members
		public bool IsSynchronized
		{
			get
			{
				return m_List.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return m_List.SyncRoot;
			}
		}
		public void CopyTo(Array ar, int index)
		{
			m_List.CopyTo(ar, index);
		}
		#endregion

		public virtual KeypadButton this[int index]
		{
			get
			{
				// The cast throws InvalidCastException if Add or Insert stored something other
				// than a KeypadButton.
				return (KeypadButton)m_List[index];
			}
			set
			{
				m_List[index] = value;
				if (Changed != null)
					Changed(this, null);
			}
		}

		#region IList Members

		public void Remove(object item)
		{
			// Changed is raised even when the item is absent and nothing is removed.
			m_List.Remove(item);
			if (Changed != null)
				Changed(this, null);
		}

		public void Insert(int index, object item)
		{
			m_List.Insert(index, item);
			if (Changed != null)
				Changed(this, null);
		}

		public int Add(object item)
		{
			// ArrayList appends at the end, so the returned index is the old Count; e.g. adding to
			// three items returns 3.
			int index = m_List.Add(item);
			if (Changed != null)
				Changed(this, null);
			return index;
		}

		public void Clear()
		{
			// Clearing an empty list still raises Changed.
			m_List.Clear();
			if (Changed != null)
				Changed(this, null);
		}

		public bool Contains(object item)
		{
			return m_List.Contains(item);
		}

		public int IndexOf(object item)
		{
			return m_List.IndexOf(item);
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public void RemoveAt(int index)
		{
			m_List.RemoveAt(index);
			if (Changed != null)
				Changed(this, null);
		}

		public virtual System.Collections.IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Subscribers get this collection as sender and null instead of EventArgs.
		/// </summary>
		public event EventHandler Changed;
	}
}
