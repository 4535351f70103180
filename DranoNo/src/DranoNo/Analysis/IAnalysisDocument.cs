/*
 * Declares a document that points to a reference document and a reference template, each by object
 * and by Guid, plus a reference path. It also holds variable, subscription and function
 * collections, lists the property types supported for variables, and gives a binding configuration
 * per property type.
 */
using System;
using System.Collections.Generic;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
    public interface IAnalysisDocument : IBrixDocument
    {
        IDocument ReferenceDocument { get; }
        Guid ReferenceDocumentId { get; set; }
        IDocTemplate ReferenceDocTemplate { get; }
        Guid ReferenceDocTemplateId { get; set; }
        string ReferenceDocPath { get; set; }
        ICollection<IVariableBrix> Variables { get; }
        ICollection<ISubscriptionBrix> SubscriptionBrix { get; }
        ICollection<DranoNo.Functions.IFunctionBrix> FunctionBrix { get; }
        ICollection<PropertyType> SupportedVariableProperties { get; }
        VariableBindingConfigInfo GetVariableBindingConfigInfo(PropertyType type);
    }
}
