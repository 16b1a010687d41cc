/*
 * Exposes an IProperties store to remote callers. Because it is a MarshalByRefObject it crosses a
 * remoting boundary by reference, so every read, write, Flush and Refresh from any client acts on
 * the one wrapped store held in inner.
 */
using System;
using System.Collections;

namespace dk.welvelio.Property
{
	/// <summary>
	/// Hands a property store to remote clients by reference; every call goes to the wrapped store.
	/// </summary>
	public class RemoteProperties : MarshalByRefObject, IProperties
	{
		/// <summary>
		/// Set once by the constructor and never checked for null; a null store makes every member
		/// throw NullReferenceException.
		/// </summary>
		private IProperties inner;

		public RemoteProperties(IProperties inner)
		{
			this.inner = inner;
		}

		public object this[object key]
		{
			get { return inner[key]; }
			set { inner[key] = value; }
		}

		public ICollection Keys { get { return inner.Keys; } }
		public ICollection Values { get { return inner.Values; } }
		public void Add(object key, object value) { inner.Add(key, value); }
		public object Get(object key) { return inner.Get(key); }
		public void Remove(object key) { inner.Remove(key); }
		public void Clear() { inner.Clear(); }
		public bool Contains(object key) { return inner.Contains(key); }
		public void Flush() { inner.Flush(); }
		public void Refresh() { inner.Refresh(); }
		public IDictionary GetDictionary() { return inner.GetDictionary(); }
	}
}
