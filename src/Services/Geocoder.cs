/*
 * Geocodes records on a background task, one web request per record, and writes the comma-split
 * reply into each record as Latitude and Longitude. Progress is raised after each record and
 * completion once at the end, while CancelAsync sets a flag that the loop checks before each
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Configuration;

using GeocodingService.Models;

namespace GeocodingService.Services
{
    public class Geocoder
    {
        public event ProgressChangedEventHandler geocodeProgressChanged;
        public event geocodeCompletedEventHandler geocodeCompleted;
        /// <summary>
        /// Volatile, so the loop sees a write made on another thread; it is never cleared, so later
        /// runs on this instance geocode nothing.
        /// </summary>
        private volatile bool cancelled;

        public void geocodeAsync(IEnumerable<IDictionary<object, object>> data, object taskId)
        {
            Task.Factory.StartNew(() =>
            {
                // The list holds the caller's dictionary objects, so the added coordinates show up
                // in the caller's data.
                var records = data.ToList();
                Exception error = null;
                try
                {
                    var client = new WebClient();
                    for (int i = 0; i < records.Count && !cancelled; i++)
                    {
                        // A reply "51.5,-0.12" gives Latitude "51.5" and Longitude "-0.12"; a
                        // reply with no comma puts the same text in both.
                        var answer = client.DownloadString(WebConfigurationManager.AppSettings["GeocoderUrl"] + Uri.EscapeDataString(string.Join(", ", records[i].Values))).Split(',');
                        records[i]["Latitude"] = answer.First();
                        records[i]["Longitude"] = answer.Last();
                        // Integer percentage: with 3 records it reports 33, 66, then 100.
                        geocodeProgressChanged(new GeocodeProgressChangedEventArgs("Geocoded " + (i + 1) + " of " + records.Count, (i + 1) * 100 / records.Count, taskId));
                    }
                }
                catch (Exception ex)
                {
                    // Records already processed keep their coordinates.
                    error = ex;
                }
                geocodeCompleted(this, new GeocodeCompletedEventArgs(records, error, cancelled, taskId));
            });
        }

        public void CancelAsync(object taskId)
        {
            cancelled = true;
        }
    }
}
