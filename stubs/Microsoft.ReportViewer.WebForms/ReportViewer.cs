// Stands in for Microsoft.Reporting.WebForms (the ReportViewer server control and its LocalReport).
// It does not read the report definition (.rdlc): it shows the report's parameters and each data
// source (a DataTable or a list of objects) as plain HTML tables. The shown report is kept in view
// state, so it stays on the page across postbacks as the real viewer's does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        private LocalReport localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public void Reset()
        {
            localReport = new LocalReport();
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (localReport.ReportPath != null || localReport.DataSources.Count > 0)
            {
                StringWriter sw = new StringWriter();
                localReport.Render(new HtmlTextWriter(sw));
                ViewState["Report"] = sw.ToString();
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write((string)ViewState["Report"]);
        }
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public void SetParameters(IEnumerable<ReportParameter> values)
        {
            foreach (ReportParameter p in values)
            {
                // Any name is accepted and replaces an earlier value of that name, while the real
                // LocalReport throws for a parameter that the report definition does not declare.
                parameters.RemoveAll(o => o.Name == p.Name);
                parameters.Add(p);
            }
        }

        // Export formats the viewer offers: this one renders only the HTML page.
        public RenderingExtension[] ListRenderingExtensions()
        {
            return new RenderingExtension[0];
        }

        internal void Render(HtmlTextWriter writer)
        {
            if (parameters.Count > 0)
            {
                writer.Write("<table class=\"ReportParameters\">");
                // Every parameter is listed whether Visible is set or not, while the real viewer
                // leaves hidden ones out of its parameter area.
                foreach (ReportParameter p in parameters)
                {
                    writer.Write("<tr><th>" + HttpUtility.HtmlEncode(p.Name) + "</th><td>"
                        + HttpUtility.HtmlEncode(string.Join(", ", p.Values.Cast<string>())) + "</td></tr>");
                }
                writer.Write("</table>");
            }
            foreach (ReportDataSource source in DataSources)
            {
                List<string> columns = new List<string>();
                List<object[]> rows = new List<object[]>();
                DataTable table = source.Value as DataTable;
                if (table != null)
                {
                    foreach (DataColumn c in table.Columns) columns.Add(c.ColumnName);
                    foreach (DataRow r in table.Rows) rows.Add(r.ItemArray);
                }
                else if (source.Value is IEnumerable)
                {
                    PropertyDescriptorCollection props = null;
                    foreach (object item in (IEnumerable)source.Value)
                    {
                        if (props == null)
                        {
                            props = TypeDescriptor.GetProperties(item);
                            foreach (PropertyDescriptor pd in props) columns.Add(pd.Name);
                        }
                        rows.Add(props.Cast<PropertyDescriptor>().Select(pd => pd.GetValue(item)).ToArray());
                    }
                }
                writer.Write("<table class=\"ReportData\"><caption>" + HttpUtility.HtmlEncode(source.Name) + "</caption><tr>");
                foreach (string c in columns) writer.Write("<th>" + HttpUtility.HtmlEncode(c) + "</th>");
                writer.Write("</tr>");
                foreach (object[] r in rows)
                {
                    writer.Write("<tr>");
                    foreach (object v in r) writer.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(v)) + "</td>");
                    writer.Write("</tr>");
                }
                writer.Write("</table>");
            }
        }
    }

    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value, bool visible)
        {
            Name = name;
            Values = new System.Collections.Specialized.StringCollection();
            Values.Add(value);
            Visible = visible;
        }

        public string Name { get; set; }
        public System.Collections.Specialized.StringCollection Values { get; private set; }
        public bool Visible { get; set; }
    }

    public class RenderingExtension
    {
        /// <summary>
        /// Nothing here sets Name, so it is always null.
        /// </summary>
        public string Name { get; private set; }
    }
}
