// Stand-in for the UpdateControls library (not served by any package registry here).
// Written from its callers in src/: Independent, Dependent and RecycleBin<T>, doing real
// dependency tracking. The namespaces UpdateControls.Fields, .Collections and .XAML are
// only imported by the project, so they are declared empty.
using System;
using System.Collections.Generic;

namespace UpdateControls
{
	/// <summary>
	/// Anything a Dependent can read: it remembers who read it and tells them when it changes.
	/// </summary>
	public abstract class Precedent
	{
		private readonly HashSet<Dependent> _dependents = new HashSet<Dependent>();

		/// <summary>
		/// Records the Dependent that is updating now, if any, as one that read this.
		/// </summary>
		protected void RecordDependent()
		{
			Dependent current = Dependent.Current;
			if (current != null && !ReferenceEquals(current, this) && _dependents.Add(current))
				current.AddPrecedent(this);
		}

		protected void MakeDependentsOutOfDate()
		{
			if (_dependents.Count == 0)
				return;
			Dependent[] dependents = new Dependent[_dependents.Count];
			_dependents.CopyTo(dependents);
			_dependents.Clear();
			foreach (Dependent dependent in dependents)
				dependent.MakeOutOfDate();
		}

		internal void RemoveDependent(Dependent dependent)
		{
			_dependents.Remove(dependent);
		}
	}

	/// <summary>
	/// A field whose reads are recorded and whose writes make its readers out of date.
	/// </summary>
	public class Independent : Precedent
	{
		public void OnGet()
		{
			RecordDependent();
		}

		public void OnSet()
		{
			MakeDependentsOutOfDate();
		}
	}

	/// <summary>
	/// A value computed by an update method; it is computed again on the next read once anything
	/// it read during the last update has changed.
	/// </summary>
	public class Dependent : Precedent, IDisposable
	{
		[ThreadStatic]
		private static Dependent _current;

		private readonly Action _update;
		private readonly List<Precedent> _precedents = new List<Precedent>();
		private bool _upToDate;
		private bool _updating;

		public Dependent(Action update)
		{
			_update = update;
		}

		internal static Dependent Current { get { return _current; } }

		internal void AddPrecedent(Precedent precedent)
		{
			_precedents.Add(precedent);
		}

		public void OnGet()
		{
			RecordDependent();
			if (_upToDate || _updating)
				return;
			ReleasePrecedents();
			Dependent outer = _current;
			_current = this;
			_updating = true;
			try
			{
				_update();
				_upToDate = true;
			}
			finally
			{
				_updating = false;
				_current = outer;
			}
		}

		internal void MakeOutOfDate()
		{
			if (!_upToDate)
				return;
			_upToDate = false;
			ReleasePrecedents();
			MakeDependentsOutOfDate();
		}

		private void ReleasePrecedents()
		{
			foreach (Precedent precedent in _precedents)
				precedent.RemoveDependent(this);
			_precedents.Clear();
		}

		public void Dispose()
		{
			MakeOutOfDate();
			ReleasePrecedents();
		}
	}

	/// <summary>
	/// Holds the objects of a previous update so that the next one can take back those equal to
	/// what it builds anew; what is not taken back is disposed with the bin.
	/// </summary>
	public class RecycleBin<T> : IDisposable
	{
		private readonly List<T> _recycled;

		public RecycleBin(IEnumerable<T> recycled)
		{
			_recycled = new List<T>(recycled);
		}

		public T Extract(T prototype)
		{
			int index = _recycled.IndexOf(prototype);
			if (index < 0)
				return prototype;
			T result = _recycled[index];
			_recycled.RemoveAt(index);
			(prototype as IDisposable)?.Dispose();
			return result;
		}

		public void Dispose()
		{
			foreach (T recycled in _recycled)
				(recycled as IDisposable)?.Dispose();
			_recycled.Clear();
		}
	}
}

namespace UpdateControls.Fields { }
namespace UpdateControls.Collections { }
namespace UpdateControls.XAML { }
