using System.Collections.Generic;
using System.Linq;

namespace Sentinel.Interfaces.SQI
{
	/// <summary>The server's token sent in KeepAlive: its name and parameters as "name;key=value;key=value".</summary>
	public class SQIToken
	{
		private readonly string name;

		public SQIToken(string name)
		{
			this.name = name;
		}

		public Dictionary<string, string> Params { get; } = new Dictionary<string, string>();

		public override string ToString()
		{
			return string.Join(";", new[] { name }.Concat(Params.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
		}
	}
}
