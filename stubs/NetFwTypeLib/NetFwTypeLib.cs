// Stand-in for the Windows Firewall COM interop (NetFwTypeLib, from FirewallAPI.dll): the types that
// dk.Sentinel.Firewall.Firewall uses. There is no Windows Firewall here: the rules are kept in memory
// for the life of the process and each added rule is logged.
using System.Collections.Generic;
using dk.welvelio.Log;

namespace NetFwTypeLib
{
	public enum NET_FW_RULE_DIRECTION_
	{
		NET_FW_RULE_DIR_IN = 1,
		NET_FW_RULE_DIR_OUT = 2
	}

	public enum NET_FW_ACTION_
	{
		NET_FW_ACTION_BLOCK = 0,
		NET_FW_ACTION_ALLOW = 1
	}

	public class NetFwRule
	{
		public string Name { get; set; }
		public string ApplicationName { get; set; }
		public NET_FW_RULE_DIRECTION_ Direction { get; set; }
		public NET_FW_ACTION_ Action { get; set; }
		public bool Enabled { get; set; }
	}

	public class NetFwRules
	{
		private static readonly List<NetFwRule> rules = new List<NetFwRule>();

		public void Add(NetFwRule rule)
		{
			lock (rules)
			{
				rules.RemoveAll(r => r.Name == rule.Name);
				rules.Add(rule);
			}
			Logs.doTryLog(string.Format("Firewall-regel (stand-in): {0} {1} {2} {3}", rule.Name, rule.Direction, rule.Action, rule.Enabled ? "aktiv" : "inaktiv"), LogSeverity.Info);
		}
	}

	public class NetFwPolicy2
	{
		public NetFwRules Rules { get; } = new NetFwRules();
	}
}
