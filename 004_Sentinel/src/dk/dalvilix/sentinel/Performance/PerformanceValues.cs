using System.Collections.Generic;
using System.Linq;
using dk.welvelio.Log;

namespace dk.dalvilix.sentinel.Performance
{
	/// <summary>
	/// The server's performance counters (the PerformanceProfile setting): each named value keeps how many times it
	/// was measured, the last, smallest, largest and mean value. Nothing is recorded while IsActive is false.
	/// </summary>
	public class PerformanceValues
	{
		private static readonly PerformanceValues instance = new PerformanceValues();
		private readonly Dictionary<string, PerformanceValue> values = new Dictionary<string, PerformanceValue>();

		public static PerformanceValues GetInstance()
		{
			return instance;
		}

		public object SynchLock { get; } = new object();

		public bool IsActive { get; set; }

		public PerformanceValue GetPerformanceValue(string name)
		{
			lock (values)
			{
				if (!values.TryGetValue(name, out PerformanceValue value))
					values[name] = value = new PerformanceValue(this, name);
				return value;
			}
		}

		/// <summary>Writes every value to the log and starts counting anew.</summary>
		public void DumpValues(string header)
		{
			lock (values)
			{
				if (values.Values.Any(v => v.Count > 0))
				{
					Logs.doTryLog(header, LogSeverity.Log);
					foreach (PerformanceValue v in values.Values.Where(v => v.Count > 0).OrderBy(v => v.Name))
						Logs.doTryLog(v.ToString(), LogSeverity.Log);
				}
				values.Clear();
			}
		}
	}

	public class PerformanceValue
	{
		private readonly PerformanceValues owner;
		private long last, min, max, sum;

		internal PerformanceValue(PerformanceValues owner, string name)
		{
			this.owner = owner;
			Name = name;
		}

		public string Name { get; }

		public long Count { get; private set; }

		public void SetValue(long value)
		{
			SetValue(value, false);
		}

		/// <summary>Records a measurement; with always it is recorded even when profiling is off.</summary>
		public void SetValue(long value, bool always)
		{
			if (!owner.IsActive && !always)
				return;
			lock (this)
			{
				min = Count == 0 ? value : System.Math.Min(min, value);
				max = Count == 0 ? value : System.Math.Max(max, value);
				last = value;
				sum += value;
				Count++;
			}
		}

		public override string ToString()
		{
			lock (this)
				return string.Format("{0}: antal {1}, sidste {2}, min {3}, max {4}, gennemsnit {5:0.##}", Name, Count, last, min, max, Count == 0 ? 0 : (double)sum / Count);
		}
	}
}
