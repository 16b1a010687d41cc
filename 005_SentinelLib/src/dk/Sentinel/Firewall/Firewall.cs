using System.IO;
using NetFwTypeLib;

namespace dk.Sentinel.Firewall
{
	public static class Firewall
	{
		/// <summary>Adds (or replaces) the firewall rule that lets the program at exePath through in one direction.</summary>
		public static void FWRule(string exePath, NET_FW_RULE_DIRECTION_ direction, NET_FW_ACTION_ action, bool enabled)
		{
			NetFwRule rule = new NetFwRule();
			rule.Name = Path.GetFileNameWithoutExtension(exePath) + (direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN ? " ind" : " ud");
			rule.ApplicationName = exePath;
			rule.Direction = direction;
			rule.Action = action;
			rule.Enabled = enabled;
			new NetFwPolicy2().Rules.Add(rule);
		}
	}
}
