using System;

namespace dk.dalvilix.Util
{
	/// <summary>
	/// Runs every week on day at hour:minute:second. When more than Schedule.maxInterval minutes have passed since
	/// Schedule.lastCall as it starts (a planned run was missed), it runs at once first.
	/// </summary>
	public class OnceAWeekTask : Task
	{
		private readonly DayOfWeek day;
		private readonly TimeSpan time;
		private bool started;

		public OnceAWeekTask(DayOfWeek day, int hour, int minute, int second, TaskCallback callback) : base(callback)
		{
			this.day = day;
			time = new TimeSpan(hour, minute, second);
		}

		protected override DateTime NextRun(DateTime now)
		{
			bool first = !started;
			started = true;
			if (first && Schedule.maxInterval > 0 && (now - Schedule.lastCall).TotalMinutes > Schedule.maxInterval)
				return now;
			DateTime run = now.Date.AddDays(((int)day - (int)now.DayOfWeek + 7) % 7) + time;
			return run > now ? run : run.AddDays(7);
		}

		public override string ToString()
		{
			return "hver " + day + " kl. " + time;
		}
	}
}
