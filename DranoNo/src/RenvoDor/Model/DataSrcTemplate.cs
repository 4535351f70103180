/*
 * Supplies the abstract base template for data sources. It registers only a description property
 * and reports one supported document id, Guid.Empty.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Properties;
using DranoNo.Platform;
using RenvoDor.Platform;

namespace RenvoDor.Model
{
    public class DataSrcTemplate : BrixTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("FB4761C6-0569-4d18-B43C-48B031AB06CE");

        public DataSrcTemplate()
            : base()
        {
            InitCore();
            InitProperties();
            // Type is set after the virtual InitCore and InitProperties calls, so any Type an
            // override assigns in those calls is replaced.
            Type = BrixType.DataSource;
        }

        protected virtual void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = TemplateType.Abstract;
        }

        protected override void InitProperties()
        {
            string[] descKey = DranoNo.Resources.propertyDescription.Split('.');
            AddProperty(new StringProperty(descKey[1], descKey[0], "Description", "A detailed descrition of the data source.", null, false, Visibility.Visible, string.Empty, 2048));
        }

        public virtual IList<Guid> SupportedDocuments
        {
            get
            {
                // A new list is built on every get, so a caller that changes it leaves the
                // template untouched.
                List<Guid> list = new List<Guid>();
                list.Add(Guid.Empty);
                return list;
            }
        }
    }
}
