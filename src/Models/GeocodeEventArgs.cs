/*
 * Delegates and event argument types for reporting the progress and completion of an asynchronous
 * geocoding run. Progress arguments add a status text to the percentage and user state, and
 * completion arguments carry the records with the error and cancellation flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GeocodingService.Models
{
    /// <summary>
    /// Unlike the completion delegate, this one passes no sender.
    /// </summary>
    public delegate void ProgressChangedEventHandler(ProgressChangedEventArgs e);
    public delegate void geocodeCompletedEventHandler(object sender, GeocodeCompletedEventArgs e);

    public class GeocodeProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public GeocodeProgressChangedEventArgs(string status, int progressPercentage, object userState)
            : base(progressPercentage, userState) { Status = status; }

        public string Status { get; private set; }
    }

    public class GeocodeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private IEnumerable<IDictionary<object, object>> data;

        public GeocodeCompletedEventArgs(IEnumerable<IDictionary<object, object>> data, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState) { this.data = data; }

        public IEnumerable<IDictionary<object, object>> Data
        {
            // Throws instead of returning the partial records when the run failed or was
            // cancelled.
            get { RaiseExceptionIfNecessary(); return data; }
        }
    }
}
