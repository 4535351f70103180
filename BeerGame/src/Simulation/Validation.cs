/*
 * Checks that, at every time point used by any connection's "Def.Distribution" series, the values
 * of all the series add up to exactly 100. It logs a warning listing the time points that fall
 * short and an error listing those that go over. Nothing is thrown or returned, and no message is
 * written when the logger is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace BeerGame.Simulation
{
    internal static class Validation
    {
        internal static void OrderDistributions(ILogger logger, IBrix brix, IValueConverter converter, IList<IConnection> connections)
        {
            // Holds each distinct time key once, in the order first met across all series.
            List<int> allEvalAt = new List<int>();
            List<TimeSeriesDataCollection> dists = new List<TimeSeriesDataCollection>();
            List<TimeSeriesDataCollection> orderDist = new List<TimeSeriesDataCollection>();

            for (int i = 0; i < connections.Count; i++)
            {
                dists.Add(converter.GetTimeSeriesDataCollection(connections[i], "Def.Distribution"));
                orderDist.Add(converter.GetTimeSeriesDataCollection(connections[i], "Def.Distribution"));
            }

            foreach (TimeSeriesDataCollection dist in dists)
            {
                for (int i = 0; i < dist.Count; i++)
                {
                    // Every series is evaluated at every collected key, including keys that come
                    // from other series.
                    if (!allEvalAt.Contains(dist[i].First))
                    {
                        allEvalAt.Add(dist[i].First);
                    }
                }
            }

            StringBuilder tooHigh = new StringBuilder();
            StringBuilder tooLow = new StringBuilder();

            for (int i = 0; i < allEvalAt.Count; i++)
            {
                // The sum of all series at this time point. If two series give 60 and 30, the 90
                // lands in the warning list, and exactly 100 passes with no tolerance.
                double dist = 0;
                foreach (TimeSeriesDataCollection val in orderDist)
                {
                    dist += val.Value((double)allEvalAt[i]);
                }
                if (dist < 100)
                {
                    if (tooLow.Length > 0)
                        tooLow.Append(", ");

                    tooLow.Append(allEvalAt[i]);
                }
                else if (dist > 100)
                {
                    if (tooHigh.Length > 0)
                        tooHigh.Append(", ");

                    tooHigh.Append(allEvalAt[i]);
                }
            }

            if (tooLow.Length > 0 && logger != null)
            {
                logger.LogWarning("Order distributions", "Orders are not fully allocated on days " + tooLow.ToString(), brix);
            }

            if (tooHigh.Length > 0 && logger != null)
            {
                logger.LogError("Order distributions", "Orders are over allocated on days " + tooHigh.ToString(), brix);
            }
        }
    }
}
