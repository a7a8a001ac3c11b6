// Replacement for the tear-stream program dotear.exe, which is outside code that can't be had:
// not the original program. It reads the streams file that HYSYSHelper.GetStreamsInfo writes
// and writes the result file that HYSYSHelper.GetCutStreams reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DoTear
{
    /// <summary>
    /// One stream of Streams.dat: "name source destination records", "----" for an open end.
    /// </summary>
    public class TearStream
    {
        public string Name;
        public string Source;
        public string Destination;
        public int Records;
    }

    /// <summary>
    /// Picks the streams whose cutting breaks every cycle of units.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// dotear "Streams.dat" "CutResults.dat"
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotear <streams file> <result file>");
                return 1;
            }
            List<TearStream> streams = Read(args[0]);
            List<TearStream> tears = FindTears(streams);
            using (StreamWriter writer = new StreamWriter(args[1]))
            {
                writer.WriteLine("TEAR STREAMS");
                foreach (TearStream tear in tears)
                {
                    writer.WriteLine(tear.Name);
                }
                writer.WriteLine();
            }
            return 0;
        }

        /// <summary>
        /// Reads one stream a line; fields are separated by white space.
        /// </summary>
        public static List<TearStream> Read(string path)
        {
            List<TearStream> streams = new List<TearStream>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 4)
                {
                    continue;
                }
                int records;
                int.TryParse(fields[3], out records);
                streams.Add(new TearStream { Name = fields[0], Source = fields[1], Destination = fields[2], Records = records });
            }
            return streams;
        }

        /// <summary>
        /// The streams to cut: among the streams joining two units, the set with the fewest
        /// records in all (then the fewest streams) that leaves no cycle. The search is exact for
        /// up to 16 streams inside cycles; past that, each cycle found loses its stream with the
        /// fewest records, and cuts that turn out not to be needed are given back.
        /// </summary>
        public static List<TearStream> FindTears(List<TearStream> streams)
        {
            List<TearStream> links = streams.Where(s => s.Source != "----" && s.Destination != "----").ToList();
            List<TearStream> candidates = links.Where(s => InCycle(links, s)).ToList();
            if (candidates.Count == 0)
            {
                return new List<TearStream>();
            }
            if (candidates.Count <= 16)
            {
                List<TearStream> best = null;
                int bestRecords = int.MaxValue;
                for (int mask = 1; mask < (1 << candidates.Count); mask++)
                {
                    List<TearStream> cut = candidates.Where((s, i) => (mask & (1 << i)) != 0).ToList();
                    int records = cut.Sum(s => s.Records);
                    if (records > bestRecords || (records == bestRecords && cut.Count >= best.Count))
                    {
                        continue;
                    }
                    if (!HasCycle(links.Except(cut).ToList()))
                    {
                        best = cut;
                        bestRecords = records;
                    }
                }
                return best;
            }
            List<TearStream> tears = new List<TearStream>();
            List<TearStream> left = new List<TearStream>(links);
            List<TearStream> cycle;
            while ((cycle = FindCycle(left)) != null)
            {
                TearStream cheapest = cycle.OrderBy(s => s.Records).First();
                tears.Add(cheapest);
                left.Remove(cheapest);
            }
            foreach (TearStream tear in tears.OrderByDescending(s => s.Records).ToList())
            {
                left.Add(tear);
                if (HasCycle(left))
                {
                    left.Remove(tear);
                }
                else
                {
                    tears.Remove(tear);
                }
            }
            return links.Where(s => tears.Contains(s)).ToList();
        }

        /// <summary>
        /// Whether a path leads from the stream's destination back to its source.
        /// </summary>
        private static bool InCycle(List<TearStream> links, TearStream stream)
        {
            HashSet<string> seen = new HashSet<string>();
            Stack<string> todo = new Stack<string>();
            todo.Push(stream.Destination);
            while (todo.Count > 0)
            {
                string unit = todo.Pop();
                if (unit == stream.Source)
                {
                    return true;
                }
                if (seen.Add(unit))
                {
                    foreach (TearStream next in links.Where(s => s.Source == unit))
                    {
                        todo.Push(next.Destination);
                    }
                }
            }
            return false;
        }

        private static bool HasCycle(List<TearStream> links)
        {
            return FindCycle(links) != null;
        }

        /// <summary>
        /// The streams of one cycle of units, or null when there is none.
        /// </summary>
        private static List<TearStream> FindCycle(List<TearStream> links)
        {
            Dictionary<string, int> state = new Dictionary<string, int>();
            List<TearStream> path = new List<TearStream>();
            foreach (string unit in links.Select(s => s.Source).Distinct())
            {
                List<TearStream> cycle = Visit(links, unit, state, path);
                if (cycle != null)
                {
                    return cycle;
                }
            }
            return null;
        }

        private static List<TearStream> Visit(List<TearStream> links, string unit, Dictionary<string, int> state, List<TearStream> path)
        {
            int s;
            state.TryGetValue(unit, out s);
            if (s == 2)
            {
                return null;
            }
            if (s == 1)
            {
                int start = path.FindIndex(p => p.Source == unit);
                return path.Skip(start).ToList();
            }
            state[unit] = 1;
            foreach (TearStream next in links.Where(l => l.Source == unit))
            {
                path.Add(next);
                List<TearStream> cycle = Visit(links, next.Destination, state, path);
                if (cycle != null)
                {
                    return cycle;
                }
                path.RemoveAt(path.Count - 1);
            }
            state[unit] = 2;
            return null;
        }
    }
}
