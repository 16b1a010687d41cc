using System;
using System.Collections.Generic;

namespace dk.dalvilix.Util
{
    public class Interval<T>
    {
        public Interval(T from, T to)
        {
            From = from;
            To = to;
        }

        public T From { get; }

        public T To { get; }
    }

    public static class IntervalExt
    {
        /// <summary>
        /// Cuts whole into consecutive intervals: the first ends at firstDate + length, each next one is length long,
        /// the last ends at whole.To.
        /// </summary>
        public static IEnumerable<Interval<DateTime>> Split(Interval<DateTime> whole, DateTime firstDate, TimeSpan length)
        {
            DateTime from = whole.From;
            DateTime to = firstDate + length;
            while (to < whole.To)
            {
                yield return new Interval<DateTime>(from, to);
                from = to;
                to += length;
            }
            yield return new Interval<DateTime>(from, whole.To);
        }
    }
}
