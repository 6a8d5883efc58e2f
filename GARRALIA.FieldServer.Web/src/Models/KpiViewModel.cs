/*
 * Holds the KPI page's filter inputs and, once GetReportData has run, the chart model built from
 * them.
 */
namespace GARRALIA.FieldServer.Web.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web;
    using System.Web.Mvc;
using GARRALIA.Util;

    public class KpiViewModel
    {
        [Display(Name = "User")]
        public string UserFilter { get; set;}

        [Display(Name = "From Date")]
        public DateTime? FromDateTime { get; set; }
        [Display(Name = "To Date")]
        public DateTime? ToDateTime { get; set; }
        [Display(Name = "Solution Name")]
        public string SolutionFilter { get; set; }

        public  void  GetReportData(IFieldServerService service, string token)
        {
            // Only non-blank filters become entries, keyed User and Ctdf, while the dates pass
            // through as given, null included; ReportData stays null until this method runs.
            var filters = new List<StringKeyValuePair>();
            if (!string.IsNullOrWhiteSpace( UserFilter ))
                filters.Add( new StringKeyValuePair( "User", UserFilter));

            if (!string.IsNullOrWhiteSpace(SolutionFilter))
                filters.Add(new StringKeyValuePair("Ctdf", SolutionFilter));
            ReportData = new ChartJSKpiModel( service, token, filters, FromDateTime, ToDateTime);
         }

        public ChartJSKpiModel ReportData { get; private set; }

    }
}
