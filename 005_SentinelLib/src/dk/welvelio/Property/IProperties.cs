/*
 * Declares a settings store keyed by object, with single-value access, key and value collections,
 * and Flush and Refresh, which an implementation may leave empty.
 */
using System.Collections;

namespace dk.welvelio.Property
{
	/// <summary>
	/// A store of named settings.
	/// </summary>
	public interface IProperties
	{
		object this[object key] { get; set; }
		ICollection Keys { get; }
		ICollection Values { get; }
		void Add(object key, object value);
		object Get(object key);
		void Remove(object key);
		void Clear();
		bool Contains(object key);
		void Flush();
		void Refresh();
		IDictionary GetDictionary();
	}
}
