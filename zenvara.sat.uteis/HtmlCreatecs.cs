/*
 * Builds a single-table HTML page as a string. The constructor writes the doctype, the inline CSS
 * and the opening table tag. AddRow then appends one tr per call, and GetHTML appends the closing
 * tags and returns the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace zenvara.sat.uteis
{
    public class HtmlCreatecs
    {
        StringBuilder sb;

        public HtmlCreatecs()
        {
            sb = new StringBuilder();
            sb.Append("<!DOCTYPE html><html><head>");
            sb.Append("<style>");
            sb.Append("table { width:100%;}");
            sb.Append(Environment.NewLine + "table, th, td { border: 1px solid black; border-collapse: collapse;}");
            sb.Append(Environment.NewLine + "th, td { padding: 5px; text-align: left;}");
            sb.Append(Environment.NewLine + "table#t01 tr:nth-child(even) { background-color: #eee;}");
            sb.Append(Environment.NewLine + "table#t01 tr:nth-child(odd) {  background-color:#fff;}");
            sb.Append(Environment.NewLine + "table#t01 th { background-color: black; color: white;}");
            sb.Append(Environment.NewLine + "</style></head><body>");
            sb.Append(Environment.NewLine + "<table id=\"t01\">");
        }

        public void AddRow(List<string> cols)
        {
            // AddColumns supplies the cells, so each list becomes one row. An empty list gives an
            // empty tr.
            sb.Append(string.Format("<tr>{0}</tr>", AddColumns(cols)));
        }

        string AddColumns(List<string> texto)
        {
            StringBuilder s = new StringBuilder();
            // Every cell is written as th, so the "table#t01 th" CSS rule styles all cells. The
            // text is inserted exactly as given.
            foreach (var txt in texto)
                s.Append(string.Format("<th>{0}</th>", txt));

            return s.ToString();
        }


        /// <summary>
        /// Each call appends the closing tags again, so call it once, after all rows have been
        /// added.
        /// </summary>
        public string GetHTML()
        {
            FecharHtml();
            return sb.ToString();

        }

        void FecharHtml()
        {
            sb.Append("</table></body></html>");
        }
    }
}
