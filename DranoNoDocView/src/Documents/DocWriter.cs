/*
 * Renders an IDocument as one HTML string through a single HtmlTextWriter that wraps a
 * StringWriter. Generate opens the html tag, writes a head holding the style resource, and then a
 * body. The body holds the document name, its path and its property table. For brix documents it
 * also holds the brix, grouped by template into collapsible sections, and then the connections.
 * WriteProperties builds a two-column table of the visible properties, and WriteValue formats each
 * value by its property type. The writer is created once in the constructor, so calling Generate
 * again on the same instance appends to the earlier output.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.IO;

using DranoNo;
using DranoNo.Documents;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNoDocView.Documents
{
    /// <summary>
    /// The <c>DocWriter</c> helper class is used to help create html tagged documents.
    /// </summary>
    public class DocWriter
    {
        /// <summary>
        /// The one writer every method writes to; its StringWriter keeps all text produced for the
        /// lifetime of the instance.
        /// </summary>
        private HtmlTextWriter mWriter;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocWriter"/> class.
        /// </summary>
        public DocWriter()
        {
            this.mWriter = new HtmlTextWriter(new StringWriter());
        }

        /// <summary>
        /// Generates a html tagged document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public string Generate(IDocument document)
        {
            // HtmlTextWriter keeps a stack of rendered tags, and each RenderEndTag closes the most
            // recent one. Every helper below must therefore close exactly what it opens, or the
            // html tag would close the wrong element.
            this.mWriter.RenderBeginTag(HtmlTextWriterTag.Html);

            WriteHeader();

            this.mWriter.WriteLine();
            WriteBody(document);

            this.mWriter.RenderEndTag();

            // Returns all text in the StringWriter, including the output of any earlier Generate
            // call on this instance.
            return this.mWriter.InnerWriter.ToString();
        }

        /// <summary>
        /// Writes whatever has been generated so far; before Generate this is an empty file. The
        /// StreamWriter replaces any existing file rather than appending to it.
        /// </summary>
        public void Save(string filename)
        {
            using (StreamWriter writer = new StreamWriter(filename))
            {
                writer.Write(this.mWriter.InnerWriter.ToString());
            }
        }

        private void WriteHeader()
        {
            mWriter.RenderBeginTag(HtmlTextWriterTag.Head);

            WriteStyleInfo();

            this.mWriter.RenderEndTag();
        }

        private void WriteBody(IDocument document)
        {
            this.mWriter.RenderBeginTag(HtmlTextWriterTag.Body);

            WriteDocInfo(document);
            
            this.mWriter.RenderEndTag();
        }

        private void WriteStyleInfo()
        {
            // The stylesheet resource is written raw, without encoding, inside the head element.
            this.mWriter.Write(DranoNoDocView.Properties.Resources.Style1.ToString());
        }

        private void WriteTag(string tag, object value)
        {
            mWriter.WriteBeginTag(tag);
            mWriter.Write(value);
            mWriter.WriteEndTag(tag);
        }

        /// <summary>
        /// The value is written as given, with no encoding, so callers encode plain text themselves
        /// and may pass ready-made markup.
        /// </summary>
        private void WriteTag(HtmlTextWriterTag tag, object value)
        {
            mWriter.RenderBeginTag(tag);
            mWriter.Write(value);
            mWriter.RenderEndTag();
        }

        private void WriteTag(HtmlTextWriterTag tag, object value, string style)
        {
            // AddAttribute queues the class for the next rendered tag, so it must come before
            // RenderBeginTag.
            mWriter.AddAttribute(HtmlTextWriterAttribute.Class, style);
            mWriter.RenderBeginTag(tag);
            mWriter.Write(value);
            mWriter.RenderEndTag();
        }

        private void WriteDocInfo(IDocument document)
        {
            // The document name and path are HTML encoded before they are written.
            WriteTag(HtmlTextWriterTag.H2, HttpUtility.HtmlEncode(document.Name));
            WriteTag(HtmlTextWriterTag.P, HttpUtility.HtmlEncode(document.FilePath));

            // Passing null as the document means ReferenceBrix values in these top-level
            // properties render empty, because WriteValue then has no brix document to resolve
            // ids.
            if (document.Properties != null)
            {
                WriteProperties(null, document.Properties);
            }

            this.mWriter.WriteBreak();

            // Only brix documents get the brix and connection sections; other documents end after
            // their properties and a break.
            IBrixDocument doc = document as IBrixDocument;
            if (doc != null)
            {
                WriteBrixSet(doc.Brix);
                this.mWriter.WriteBreak();
                WriteConnections(doc, doc.Connections);
                this.mWriter.WriteBreak();
            }
        }

        private void WriteBrixSet(IList<IBrix> brix)
        {
            //sort the brix alpha by template/name
            List<IBrix> temp = new List<IBrix>();
            // Sorting a copy leaves the caller's list in its original order.
            temp.AddRange(brix);
            temp.Sort(new SortBrixByName());

            Dictionary<string, List<IBrix>> template = new Dictionary<string, List<IBrix>>();
            foreach (IBrix b in temp)
            {
                // Comment brix, and brix whose template name is null or empty, are left out of
                // every section.
                if (b.TemplateId != CommentBrixTemplate.ReferenceTemplateId && !string.IsNullOrEmpty(b.Template.Name))
                {
                    if (!template.ContainsKey(b.Template.Name))
                    {                        
                        template.Add(b.Template.Name, new List<IBrix>());
                    }

                    // Because the list was sorted by "template:name", each template's list comes
                    // out ordered by brix name.
                    template[b.Template.Name].Add(b);
                }
            }
            temp.Clear();
            temp = null;

            // Section numbers start at 1, giving divBrix1, divBrix2 and so on. Each call restarts
            // at 1, including the recursive call for child brix.
            int ndx = 1;
            foreach(KeyValuePair<string, List<IBrix>> entry in template)
            {
                StringBuilder section = new StringBuilder();
                section.Append("<div id=\"docContents\" style=\"display:block\">");
                // The template name is HTML encoded; ToggleDisplay has to come
                // from the style resource for the link to work.
                section.Append("<h3><a class=\"linkable\" onclick=\"ToggleDisplay(this, 'divBrix" + ndx.ToString()+"')\";>+</a>&nbsp;" + HttpUtility.HtmlEncode(entry.Key) + "</h3>");
                // This markup is written as raw text and does not go through the tag stack. The
                // two divs opened here are therefore closed by the two raw closing tags after the
                // loop, and those must stay paired with them.
                mWriter.WriteLine(section.ToString());
                mWriter.WriteLine("<div id=\"divBrix"+ndx.ToString()+"\" style=\"display:block\">");
                ndx++;

                foreach (IBrix b in entry.Value)
                {
                    WriteBrix(b);
                }
                this.mWriter.WriteLine("</div>");
                this.mWriter.WriteLine("</div>");
            }
        }

        private void WriteConnections(IBrixDocument doc, IList<IConnection> connections)
        {
            // With no connections, nothing is written, not even the heading.
            if (connections != null && connections.Count > 0)
            {
                WriteTag(HtmlTextWriterTag.H3, "Connections");
                this.mWriter.WriteBreak();

                foreach (IConnection conn in connections)
                {
                    string fromBrix = string.Empty;
                    string toBrix = string.Empty;

                    // An empty id leaves that end's name empty; a connection with only a target
                    // prints "From:  To: Target".
                    if (conn.FromId != Guid.Empty)
                    {
                        // The result of GetBrixFromId is used directly, so the id must resolve to
                        // a brix in this document.
                        fromBrix = doc.GetBrixFromId(conn.FromId).Name;
                    }

                    if (conn.ToId != Guid.Empty)
                    {
                        toBrix = doc.GetBrixFromId(conn.ToId).Name;
                    }
                    WriteTag(HtmlTextWriterTag.P, "From: " + HttpUtility.HtmlEncode(fromBrix) + " To: " + HttpUtility.HtmlEncode(toBrix));
                    // Passing the document lets ReferenceBrix properties on the connection resolve
                    // to brix names.
                    WriteProperties(doc, conn.Properties);
                    this.mWriter.WriteBreak();
                }
            }
        }

        private void WriteBrix(IBrix brix)
        {
            // Comment brix write nothing at all, not even the trailing break.
            if (brix.TemplateId == CommentBrixTemplate.ReferenceTemplateId)
            {
                return;
            }

            WriteTag(HtmlTextWriterTag.H4, HttpUtility.HtmlEncode(brix.Name));
            if (brix.Parent != null)
            {
                WriteTag(HtmlTextWriterTag.H4, "Parent: " + HttpUtility.HtmlEncode(brix.Parent.Name));
            }

            // If the host is not a brix document, the cast gives null, and reference properties of
            // this brix render empty.
            WriteProperties(brix.Host as IBrixDocument, brix.Properties);

            if (brix.HasChildren)
            {
                // Child brix are rendered as nested template sections, placed inside the parent's
                // open section div.
                WriteBrixSet(brix.ChildBrix);
            }

            this.mWriter.WriteBreak();
        }

        private void WriteProperties(IDocument doc, ReadOnlyCollection<IPropertyInfo> properties)
        {
            //Calculate if we need a section for the brix props
            int ndx = 0;
            // The first pass only counts the rows that pass the filter, so a set where every
            // property is hidden or excluded writes no table. The filter must match the one in the
            // row loop below.
            foreach (IPropertyInfo p in properties)
            {
                if ((p.MetaProperty.Visibility != RenvoDor.Properties.Visibility.Hidden) &&
                    (p.MetaProperty.Key != Brix.ImageProperty) &&
                    (p.MetaProperty.Key != Brix.LocationProperty) &&
                    (p.MetaProperty.Key != Brix.NameProperty))
                {
                    ndx++;
                }
            }

            //if properties exist write property table
            if (ndx > 0)
            {
                //Write table header
                this.mWriter.RenderBeginTag(HtmlTextWriterTag.Table);
                this.mWriter.RenderBeginTag(HtmlTextWriterTag.Thead);
                
                // The count is reused as a row counter starting at 1. The header row gets "odd"
                // and data rows alternate from "even": the first data row makes the counter 2, the
                // second makes it 3.
                ndx = 1;
                this.mWriter.AddAttribute(HtmlTextWriterAttribute.Class, (ndx % 2) == 0 ? "even" : "odd");
                this.mWriter.RenderBeginTag(HtmlTextWriterTag.Tr);
                WriteTag(HtmlTextWriterTag.Th, "Property", "p" );
                WriteTag(HtmlTextWriterTag.Th, "Value", "v");
                this.mWriter.RenderEndTag();

                this.mWriter.RenderEndTag();

                // This is null when the caller passed no document or a document that is not a brix
                // document.
                IBrixDocument brixDoc = doc as IBrixDocument; 

                //Write table contents
                this.mWriter.RenderBeginTag(HtmlTextWriterTag.Tbody);
                foreach (IPropertyInfo p in properties)
                {
                    //skip Visibility.Hidden and Name, Location, and Image properties
                    if ((p.MetaProperty.Visibility != RenvoDor.Properties.Visibility.Hidden) &&
                        (p.MetaProperty.Key != Brix.ImageProperty) &&
                        (p.MetaProperty.Key != Brix.LocationProperty) &&
                        (p.MetaProperty.Key != Brix.NameProperty))                       
                    {
                        ndx++;
                        this.mWriter.AddAttribute(HtmlTextWriterAttribute.Class, (ndx % 2) == 0 ? "even" : "odd");
                        this.mWriter.RenderBeginTag(HtmlTextWriterTag.Tr);
                        this.WriteTag(HtmlTextWriterTag.Td, HttpUtility.HtmlEncode(p.MetaProperty.DisplayName), "p");
                        // WriteValue already encodes its text and may contain <br/> line breaks,
                        // so its result is not encoded again.
                        this.WriteTag(HtmlTextWriterTag.Td, WriteValue(p, brixDoc), "v");
                        this.mWriter.RenderEndTag();
                    }
                }
                // Closes tbody; the next RenderEndTag closes the table.
                this.mWriter.RenderEndTag();

                //End table
                this.mWriter.RenderEndTag();
            }
        }

        /// <summary>
        /// Builds an HTML fragment for one property value. A null value, or a value that is not the
        /// collection type its property type expects, gives an empty string. Collection types give
        /// one line per entry, each ending in &lt;br/&gt;.
        /// </summary>
        private string WriteValue(IPropertyInfo pi, IBrixDocument brixDoc)
        {
            StringBuilder value = new StringBuilder();

            switch (pi.MetaProperty.Type)
            {
                case RenvoDor.Properties.PropertyType.DateTime:
                    IDateTimeProperty dtProp = pi.MetaProperty as IDateTimeProperty;
                    if (pi.Value != null)
                    {
                        // The value is unboxed only after the null check. The meta property is
                        // expected to be an IDateTimeProperty here.
                        DateTime dt = (DateTime)pi.Value;
                        if (dtProp.Format == RenvoDor.Properties.DateTimeFormat.Date)
                        {
                            // The short date and time forms follow the current culture, so the
                            // same value can print differently on other machines.
                            value.Append(dt.ToShortDateString());
                        }
                        else if (dtProp.Format == RenvoDor.Properties.DateTimeFormat.Time)
                        {
                            value.Append(dt.ToShortTimeString());
                        }
                        else
                        {
                            value.Append(dt.ToString());
                        }
                    }

                    break;
                case RenvoDor.Properties.PropertyType.DateTimeVector:
                    IDateTimeVectorProperty dtvProp = pi.MetaProperty as IDateTimeVectorProperty;
                    DateTimeDataCollection dtv = pi.Value as DateTimeDataCollection;
                    if (dtvProp != null && dtv != null)
                    {
                        foreach (DateTime val in dtv)
                        {
                            if (dtvProp.Format == RenvoDor.Properties.DateTimeFormat.Date)
                            {
                                value.Append(val.ToShortDateString() + "<br/>");
                            }
                            else if (dtvProp.Format == RenvoDor.Properties.DateTimeFormat.Time)
                            {
                                value.Append(val.ToShortTimeString() + "<br/>");    
                            }
                            else
                            {
                                value.Append(val.ToString() + "<br/>");
                            }
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.ReferenceBrix:
                    // The null check comes before the Guid unboxing, and an empty Guid prints
                    // nothing.
                    if (brixDoc != null && (pi.Value != null && (Guid)pi.Value != Guid.Empty))
                    {
                        value.Append(HttpUtility.HtmlEncode(brixDoc.GetBrixFromId((Guid)pi.Value).Name));
                    }
                    break;
                case RenvoDor.Properties.PropertyType.ReferenceBrixVector:
                    ReferenceBrixDataCollection tableRef = pi.Value as ReferenceBrixDataCollection;
                    if (tableRef != null && brixDoc != null)
                    {
                        // Each id must resolve to a brix, because the result's Name is read
                        // directly.
                        foreach (Guid val in tableRef)
                        {
                            value.Append(HttpUtility.HtmlEncode(brixDoc.GetBrixFromId(val).Name) + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.CalendarSeries:
                    CalendarSeriesDataCollection dateTable = pi.Value as CalendarSeriesDataCollection;
                    if (dateTable != null)
                    {
                        foreach (DateDoublePair val in dateTable)
                        {
                            // Each pair prints as "date, number", for example a pair with value
                            // 2.5 gives the short date followed by ", 2.5<br/>".
                            value.Append(val.First.ToShortDateString() + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.RefBrixDoubleMatrix:
                    RefBrixDoubleDataCollection refTable = pi.Value as RefBrixDoubleDataCollection;
                    if (refTable != null && brixDoc != null)
                    {
                        foreach (GuidDoublePair val in refTable)
                        {
                            value.Append(HttpUtility.HtmlEncode(brixDoc.GetBrixFromId(val.First).Name) + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.IntDoubleMatrix:
                    IntDoublePairDataCollection intTable = pi.Value as IntDoublePairDataCollection;
                    if (intTable != null)
                    {
                        foreach (IntDoublePair val in intTable)
                        {
                            value.Append(val.First.ToString() + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.DoubleMatrix:
                    DoublePairDataCollection doubletable = pi.Value as DoublePairDataCollection;
                    if (doubletable != null)
                    {
                        foreach (DoublePair val in doubletable)
                        {
                            value.Append(val.First.ToString() + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.IntMatrix:
                    IntPairDataCollection intInttable = pi.Value as IntPairDataCollection;
                    if (intInttable != null)
                    {
                        foreach (IntPair val in intInttable)
                        {
                            value.Append(val.First.ToString() + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.TimeSeries:
                    TimeSeriesDataCollection timept = pi.Value as TimeSeriesDataCollection;
                    if (timept != null)
                    {
                        foreach (IntDoublePair val in timept)
                        {
                            value.Append(val.First.ToString() + ", " + val.Second.ToString() + "<br/>");
                        }
                    }
                    break;
                case RenvoDor.Properties.PropertyType.TableFunction:
                    TableFunctionDataCollection table = pi.Value as TableFunctionDataCollection;
                    if (table != null)
                    {
                        foreach (DoublePair val in table)
                        {
                            value.Append(val.First.ToString() + ", " + val.Second.ToString() + "<br/>");
                        }
                        // After the pairs, one extra line shows the step mode of the table.
                        value.Append("  Mode: " + table.StepMode.ToString() + "<br/>");
                    }
                    break;
                default:
                    if (pi.Value != null)
                    {
                        // Any other type prints through ToString and is HTML encoded.
                        value.Append(HttpUtility.HtmlEncode(pi.Value.ToString()));
                    }
                    break;
            }

            return value.ToString();
        }
    }

    /// <summary>
    /// Orders brix by the string "template name:brix name", so brix group by template first and
    /// then by name. For example, "Box:a" sorts before "Box:b", and both sort before "Pipe:a".
    /// </summary>
    public class SortBrixByName : IComparer<IBrix>
    {
        public int Compare(IBrix x, IBrix y)
        {
            string t1 = x.Template.Name + ":" + x.Name;
            string t2 = y.Template.Name + ":" + y.Name;

            // string.Compare here is culture sensitive. Both brix must have a non-null Template.
            return string.Compare(t1, t2);
        }
    }
}
