using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.Mvc;

using GeocodingService.Services;
using GeocodingService.Models;

namespace GeocodingService.Controllers
{
    public class GeocodeController : AsyncController
    {
        public ActionResult StartGeocode()
        {
            return View();
        }

        [HttpPost]
        public ActionResult StartGeocode(HttpPostedFileBase file)
        {
            // Splitting on both CR and LF with empty entries removed drops blank lines, so the
            // first remaining line is taken as the header row.
            var lines = new StreamReader(file.InputStream).ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var names = lines[0].Split(',');
            // Each row becomes a header-to-value dictionary; Zip stops at the shorter side, so
            // header "a,b" with row "1,2,3" gives {a:1, b:2}, and a repeated header name makes
            // ToDictionary throw.
            var data = lines.Skip(1).Select(l => (IDictionary<object, object>)names.Zip(l.Split(','), (n, v) => new { n, v }).ToDictionary(p => (object)p.n, p => (object)p.v)).ToList();
            // The list is wrapped in an anonymous object, which GeocodeAsync unwraps through
            // dynamic access to its data member.
            Session["data"] = new { data };
            TempData["message"] = data.Count + " records uploaded.";
            return View();
        }

        public ActionResult CheckStatus()
        {
            var statusMessage = Session["statusMessage"] == null ? "" : Session["statusMessage"] as string;
            // The "as" cast yields null when no progress has been recorded yet.
            int? progress = (Session["progress"] as int?);

            return Json(new { statusMessage, progress }, JsonRequestBehavior.AllowGet);
        }

        public ActionResult CancelProcess()
        {
            if (Session["geocoder"] != null)
            {
                dynamic process = Session["geocoder"];
                var geocoder = process.geocoder as Geocoder;
                geocoder.CancelAsync(process.taskId);
                TempData["message"] = "Process has been canceled.";
                // Clearing the session also drops the uploaded data and progress values that
                // CheckStatus reads.
                Session.Clear();
            } else {
                TempData["message"] = "No process running.";
            }

            return View();
        }

        /// <summary>
        /// GeocodeAsync pairs with GeocodeCompleted, and the AsyncManager parameter names "data"
        /// and "status" must match that method's parameter names.
        /// </summary>
        [NoAsyncTimeout]
        public void GeocodeAsync()
        {
            if (Session["data"] == null) { return; }

            dynamic sessionData = Session["data"];
            var data = sessionData.data as IEnumerable<IDictionary<object, object>>;
            // The increment must come before the geocoder starts, so the request stays open until
            // the completion handler decrements.
            AsyncManager.OutstandingOperations.Increment();
            var geocoder = new Geocoder();
            geocoder.geocodeProgressChanged += new ProgressChangedEventHandler(delegate(System.ComponentModel.ProgressChangedEventArgs e)
            {
                var _e = e as GeocodeProgressChangedEventArgs;
                var statusMessage = _e.Status + ". Progress: " + _e.ProgressPercentage + "%";
                // Progress is written into the session so CheckStatus polling can report it.
                Session["statusMessage"] = statusMessage;
                Session["progress"] = _e.ProgressPercentage;
            });
            geocoder.geocodeCompleted += new geocodeCompletedEventHandler(delegate(object o, GeocodeCompletedEventArgs e)
            {
                try
                {
                    AsyncManager.Parameters["data"] = e.Data;
                    AsyncManager.Parameters["status"] = "success";
                }
                catch (Exception ex)
                {
                    AsyncManager.Parameters["data"] = null;
                    AsyncManager.Parameters["status"] = ex.ToString();
                }
                Session["data"] = null;
                AsyncManager.OutstandingOperations.Decrement();
            });
            var taskId = Guid.NewGuid();
            geocoder.geocodeAsync(data, taskId);
            // The geocoder and its task id are kept in the session so CancelProcess can cancel
            // this task.
            Session["geocoder"] = new { geocoder, taskId };
        }

        public ActionResult GeocodeCompleted(IEnumerable<IDictionary<object, object>> data, string status)
        {
            // The whole session is cleared, including the cancel handle and status.
            Session.Clear();
            if (data != null) {
                ViewBag.DataCount = data.Count();
                // Only the first 25 rows are rendered, while DataCount carries the full row count.
                return PartialView(data.Take(25));
            } else {
                TempData["message"] = status; return PartialView((string)null);
            }
        }
    }
}
