/*
 * Converts between the XML serialization classes and runtime model objects, in both directions.
 * Static loaders read palette, brix-set, document-template and view-template files with
 * XmlSerializer, and SaveBrixSet writes a brix set back out. Factory methods turn serialized
 * publisher, class, image and property records into runtime objects. CreateBrixSet goes the other
 * way: it walks a live brix instance, with its components, children and chosen connections, and
 * builds a new set of template definitions. Those builders share three static collections that
 * CreateBrixSet clears at the start of each run. The old-to-new id map in that state lets child
 * links be rewritten to the new template ids.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using AutoInclude = RenvoDor.Platform.Serialization.AutoInclude;
using AutoLink = RenvoDor.Platform.Serialization.AutoLink;
using Brix = RenvoDor.Platform.Serialization.Brix;
using Component = RenvoDor.Platform.Serialization.Component;
using Connection = RenvoDor.Platform.Serialization.Connection;

namespace RenvoDor.Platform
{
    /// <summary>
    /// Provides methods to create XML elements from runtime objects.
    /// </summary>
    public sealed class BrixFactory
    {
        #region CreateXElement
        /// <summary>
        /// The private constructor blocks instantiation, so every member is reached through the
        /// type name.
        /// </summary>
        private BrixFactory() { }

        /// <summary>
        /// Returns the palettes of the file's root element as a new array in document order, or
        /// null when deserialization yields null; exceptions from opening or deserializing the file
        /// reach the caller.
        /// </summary>
        public static PaletteDef[] LoadPalettes(string filepath)
        {
            PaletteDefs set = null;
            PaletteDef[] defs = null;
            // Whitespace and comments are skipped so that only element and attribute content
            // reaches the serializer.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(filepath, settings))
            {
                try
                {
                    set = new PaletteDefs();
                    XmlSerializer xs = new XmlSerializer(typeof(PaletteDefs));
                    // The instance created on the line above is replaced by the deserialized
                    // result.
                    set = (PaletteDefs) xs.Deserialize(reader);
                    if (set != null)
                    {
                        // The array has exactly set.palette.Length slots and is filled in the same
                        // order, so for three palette elements defs[0] to defs[2] mirror them.
                        defs = new PaletteDef[set.palette.Length];
                        int i = 0;
                        foreach (PaletteDef def in set.palette)
                        {
                            defs[i++] = def;
                        }
                    }
                }
                finally { }
            }
            return defs;
        }

        /// <summary>
        /// Deserializes a whole brixSet document with default reader settings and returns it;
        /// exceptions from Deserialize are not caught here.
        /// </summary>
        public static brixSet LoadBrixSet(string filepath)
        {
            brixSet set = null;
            // The using block disposes the reader on every exit, including the return inside it.
            using (XmlReader reader = XmlReader.Create(filepath))
            {
                try
                {
                    set = new brixSet();
                    XmlSerializer xs = new XmlSerializer(typeof(brixSet));
                    // The empty brixSet built above is replaced by whatever the serializer
                    // produces.
                    set = (brixSet) xs.Deserialize(reader);
                }
                finally { }
                return set;
            }
        }

        /// <summary>
        /// Saves a brixSet XML document to the given file path.
        /// </summary>
        /// <param name="set">The brixSet object containing the brix and connection definitions to save.</param>
        /// <param name="filepath">The path of the file to save the brixSet document into.</param>
        /// <returns>True is successful, otherwise false.</returns>
        public static bool SaveBrixSet(brixSet set, string filepath)
        {
            // Output is indented and UTF-8 encoded, so saved files are readable and declare their
            // encoding.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = System.Text.Encoding.UTF8;
            // XmlWriter.Create runs outside the try, so a bad or inaccessible path raises its
            // exception to the caller instead of returning false.
            using (XmlWriter writer = XmlWriter.Create(filepath, settings))
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(brixSet));
                    xs.Serialize(writer, set);
                    return true;
                }
                catch (System.Xml.XmlException)
                {
                    // A malformed XML write is reported as false rather than as an exception.
                    return false;
                }
                catch (System.InvalidOperationException)
                {
                    // XmlSerializer wraps failures while serializing the object graph in
                    // InvalidOperationException, and these also become false.
                    return false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Creates a publisher element.
        /// </summary>
        public static DranoNo.Platform.IAuthorInformation CreatePublisher(Publisher definition)
        {
            // A new AuthorInformation is always returned, so a null definition yields one with
            // default values rather than null.
            DranoNo.Platform.AuthorInformation publisher = new DranoNo.Platform.AuthorInformation();
            if (definition != null)
            {
                // Each missing text field becomes an empty string, so callers never see null for
                // name, description, firm, phone or web.
                publisher.Name = (definition.author != null) ? definition.author : string.Empty;
                publisher.Description = (definition.description != null) ? definition.description : string.Empty;
                publisher.Firm = (definition.firm != null) ? definition.firm : string.Empty;
                publisher.Phone = (definition.phone != null) ? definition.phone : string.Empty;
                publisher.Web = (definition.web != null) ? definition.web : string.Empty;
                // With no version element, the publisher keeps whatever default Version
                // AuthorInformation sets.
                if (definition.version != null)
                {
                    publisher.Version = new DranoNo.Platform.Version(definition.version.major, definition.version.minor, definition.version.revision);
                }
            }
            return publisher;
        }

        /// <summary>
        /// Creates a ClassInfo instance from a ClassInfo Xml structure.
        /// </summary>
        public static IClassInfo CreateClassInfo(Serialization.ClassInfo classInfo)
        {
            // A null input returns null, unlike CreatePublisher, which always returns an object.
            IClassInfo info = null;
            if (classInfo != null)
            {
                // Each null part becomes an empty string before ClassInfo is built, so the path,
                // assembly, namespace and class are all non-null.
                string path = (classInfo.path == null) ? string.Empty : classInfo.path;
                string assembly = (classInfo.assembly == null) ? string.Empty : classInfo.assembly;
                string ns = (classInfo.@namespace == null) ? string.Empty : classInfo.@namespace;
                string cls = (classInfo.@class == null) ? string.Empty : classInfo.@class;
                info = new ClassInfo(path, assembly, ns, cls);
            }
            return info;
        }

        /// <summary>
        /// Creates an image.
        /// </summary>
        /// <param name="imageInfo">The serializable information that describes the image.</param>
        public static System.Drawing.Image CreateImage(Serialization.ResourceInfo imageInfo)
        {
            // At most one of resource and path is set below: resource when all three resource
            // fields have content, path otherwise.
            Model.ResourceInfo resource = null;
            string path = null;
            // The application base directory is the first place a relative image path is looked
            // up.
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;

            if (imageInfo != null)
            {
                // All three of assembly, resource and manager must be non-empty for the image to
                // load from an embedded resource; if any is blank, the file path is tried instead.
                if (imageInfo.assembly.Length > 0 && imageInfo.resource.Length > 0 && imageInfo.manager.Length > 0)
                {
                    resource = new RenvoDor.Model.ResourceInfo(imageInfo.path, imageInfo.assembly, imageInfo.manager, imageInfo.resource);
                }
                else if (!string.IsNullOrEmpty(imageInfo.path))
                {
                    // The file is searched for in this order: the application base directory, the
                    // all-users data folder under DranoNo, then the per-user data folder under
                    // DranoNo. The last candidate is kept even if it is missing, and the Exists
                    // check below then leaves image null.
                    path = System.IO.Path.Combine(rootDir, imageInfo.path);
                    if (!System.IO.File.Exists(path))
                    {
                        path = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"DranoNo\" + imageInfo.path);
                        if (!System.IO.File.Exists(path))
                            path = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"DranoNo\" + imageInfo.path);
                    }
                }
            }
            System.Drawing.Image image = null;
            // A non-empty path means the file branch was taken, so the file is loaded from disk
            // and the resource lookup is skipped.
            if (path != null && path.Length > 0)
            {
                System.IO.FileInfo file = null;
                // Each caught exception leaves image null, so a bad path, an unsupported format or
                // a denied read makes the method return null rather than throw.
                try
                {
                    file = new System.IO.FileInfo(path);
                    if (file.Exists)
                    {
                        // The Bitmap is built from the file's full path and stays open on that
                        // file for the bitmap's lifetime.
                        image = new System.Drawing.Bitmap(file.FullName);
                    }
                }
                catch (System.ArgumentException)
                { }
                catch (System.Security.SecurityException)
                { }
                catch (System.NotSupportedException)
                { }
                catch (System.IO.PathTooLongException)
                { }
            }
            else if (resource != null)
            {
                // Resource images are resolved by PluginManager from the assembly, manager and
                // resource name.
                image = PluginManager.GetImage(resource);
            }
            return image;
        }

        /// <summary>
        /// Returns the first existing directory named subdir under the base directory, the
        /// all-users data folder, then the per-user data folder, or an empty string when none
        /// exists.
        /// </summary>
        private static string GetValidPath(string subdir)
        {
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            // Here "DranoNo\" is appended to the special folder path by string concatenation, not
            // through Path.Combine.
            string allUsersDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"DranoNo\";
            string appDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"DranoNo\";
            string path = System.IO.Path.Combine(rootDir, subdir);
            if (!System.IO.Directory.Exists(path))
            {
                path = System.IO.Path.Combine(allUsersDataDir, subdir);
                if (!System.IO.Directory.Exists(path))
                {
                    path = System.IO.Path.Combine(appDataDir, subdir);
                    if (!System.IO.Directory.Exists(path))
                        path = string.Empty;
                }
            }
            // An empty string, not null, is the not-found result, so callers should test the
            // length.
            return path;
        }

        /// <summary>
        /// Given a Property element determines the corresponding PropertyType.
        /// </summary>
        public static PropertyType GetPropertyType(Property property)
        {
            // The property type is inferred from the runtime class name of the serialized element,
            // not from any field on it.
            string name = property.GetType().Name;
            // Removes the "Property" suffix, so IntProperty becomes "Int" and DoubleVectorProperty
            // becomes "DoubleVector". The name is assumed to be at least that long.
            name = name.Substring(0, name.Length - "Property".Length);
            PropertyType type = PropertyType.None;
            try
            {
                // Parsing ignores case, and a name that matches no member leaves the result as
                // None instead of throwing.
                type = (PropertyType) Enum.Parse(typeof(PropertyType), name, true);
            }
            catch (ArgumentException) { }
            return type;
        }

        /// <summary>
        /// Gets the actual runtime .NET data type that matches the given PropertyType.
        /// </summary>
        public static Type GetDotNetType(PropertyType type)
        {
            // Maps each property type to the CLR type its values are stored as; several kinds
            // share a type, and some have none.
            switch (type)
            {
                case PropertyType.Boolean:
                    return typeof(bool);
                case PropertyType.BrixVector:
                    return typeof(BrixDataCollection);
                case PropertyType.CalendarSeries:
                    return typeof(CalendarSeriesDataCollection);
                case PropertyType.Color:
                    return typeof(Color);
                case PropertyType.Custom:
                    return typeof(object);
                case PropertyType.DateTime:
                    return typeof(DateTime);
                case PropertyType.DateTimeVector:
                    return typeof(DateTimeDataCollection);
                // Directory, Enum, File, Hyperlink and String all hold a plain string; the kinds
                // differ only in how they are edited or validated.
                case PropertyType.Directory:
                    return typeof(string);
                case PropertyType.Distribution:
                    return typeof(Distribution);
                case PropertyType.Double:
                    return typeof(double);
                case PropertyType.DoubleMatrix:
                    return typeof(DoublePairDataCollection);
                case PropertyType.DoubleVector:
                    return typeof(DoubleDataCollection);
                case PropertyType.Enum:
                    return typeof(string);
                // EnumVector, FileList and StringVector all map to StringDataCollection.
                case PropertyType.EnumVector:
                    return typeof(StringDataCollection);
                case PropertyType.File:
                    return typeof(string);
                case PropertyType.FileList:
                    return typeof(StringDataCollection);
                case PropertyType.Font:
                    return typeof(Font);
                case PropertyType.Hyperlink:
                    return typeof(string);
                case PropertyType.Image:
                    return typeof(Image);
                case PropertyType.Int:
                    return typeof(int);
                case PropertyType.IntDoubleMatrix:
                    return typeof(IntDoublePairDataCollection);
                case PropertyType.IntMatrix:
                    return typeof(IntPairDataCollection);
                case PropertyType.IntVector:
                    return typeof(IntDataCollection);
                // None, Triplet and any unlisted value return null, so callers must handle a
                // missing type.
                case PropertyType.None:
                    return null;
                case PropertyType.Pair:
                    return typeof(IntPair);
                case PropertyType.Position:
                    return typeof(PositionValue);
                case PropertyType.PositionVector:
                    return typeof(PositionDataCollection);
                case PropertyType.RandGenerator:
                    return typeof(IRandGenerator);
                case PropertyType.RefBrixDoubleMatrix:
                    return typeof(RefBrixDoubleDataCollection);
                case PropertyType.ReferenceBrix:
                    return typeof(IBrix);
                case PropertyType.ReferenceBrixVector:
                    return typeof(List<IBrix>);
                case PropertyType.Space:
                    return typeof(SpaceValue);
                case PropertyType.String:
                    return typeof(string);
                case PropertyType.StringVector:
                    return typeof(StringDataCollection);
                case PropertyType.TableFunction:
                    return typeof(TableFunctionDataCollection);
                case PropertyType.TimeSeries:
                    return typeof(TimeSeriesDataCollection);
                case PropertyType.Triplet:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a PropertyMeta instance from a PropertyMeta Xml structure.
        /// </summary>
        public static IMetaProperty CreateMetaProperty(Property definition)
        {
            // The result is null for a null definition, for None, for Image and for any type
            // without a case below.
            IMetaProperty meta = null;
            if (definition != null)
            {
                // The type comes from the class name, so each cast below targets the same
                // serialization class and yields a non-null argument for well-formed input.
                PropertyType type = GetPropertyType(definition);
                switch (type)
                {
                    case PropertyType.Int:
                        meta = new RenvoDor.Properties.IntProperty(definition as Serialization.IntProperty);
                        break;
                    case PropertyType.Double:
                        meta = new RenvoDor.Properties.DoubleProperty(definition as Serialization.DoubleProperty);
                        break;
                    case PropertyType.String:
                        meta = new RenvoDor.Properties.StringProperty(definition as Serialization.StringProperty);
                        break;
                    case PropertyType.File:
                        meta = new RenvoDor.Properties.FileProperty(definition as Serialization.FileProperty);
                        break;
                    case PropertyType.Directory:
                        meta = new RenvoDor.Properties.DirectoryProperty(definition as Serialization.DirectoryProperty);
                        break;
                    case PropertyType.Boolean:
                        meta = new RenvoDor.Properties.BooleanProperty(definition as Serialization.BooleanProperty);
                        break;
                    case PropertyType.Enum:
                        meta = new RenvoDor.Properties.EnumProperty(definition as Serialization.EnumProperty);
                        break;
                    case PropertyType.Font:
                        meta = new RenvoDor.Properties.FontProperty(definition as Serialization.FontProperty);
                        break;
                    case PropertyType.Color:
                        meta = new RenvoDor.Properties.ColorProperty(definition as Serialization.ColorProperty);
                        break;
                    case PropertyType.DateTime:
                        meta = new RenvoDor.Properties.DateTimeProperty(definition as Serialization.DateTimeProperty);
                        break;
                    case PropertyType.RandGenerator:
                        meta = new RenvoDor.Properties.RandGeneratorProperty(definition as Serialization.RandGeneratorProperty);
                        break;
                    case PropertyType.Distribution:
                        meta = new RenvoDor.Properties.DistributionProperty(definition as Serialization.DistributionProperty);
                        break;
                    case PropertyType.Pair:
                        meta = new RenvoDor.Properties.PairProperty(definition as Serialization.PairProperty);
                        break;
                    case PropertyType.Triplet:
                        meta = new RenvoDor.Properties.TripletProperty(definition as Serialization.TripletProperty);
                        break;
                    case PropertyType.Hyperlink:
                        meta = new RenvoDor.Properties.HyperlinkProperty(definition as Serialization.HyperlinkProperty);
                        break;
                    case PropertyType.Position:
                        meta = new RenvoDor.Properties.PositionProperty(definition as Serialization.PositionProperty);
                        break;
                    case PropertyType.Space:
                        meta = new RenvoDor.Properties.SpaceProperty(definition as Serialization.SpaceProperty);
                        break;
                    case PropertyType.ReferenceBrix:
                        meta = new RenvoDor.Properties.ReferenceBrixProperty(definition as Serialization.ReferenceBrixProperty);
                        break;
                    // Image properties produce no metadata object; the switch leaves meta null for
                    // them.
                    case PropertyType.Image:
                        break;

                    case PropertyType.ReferenceBrixVector:
                        meta = new RenvoDor.Properties.ReferenceBrixVectorProperty(definition as Serialization.ReferenceBrixVectorProperty);
                        break;
                    case PropertyType.IntVector:
                        meta = new RenvoDor.Properties.IntVectorProperty(definition as Serialization.IntVectorProperty);
                        break;
                    case PropertyType.DoubleVector:
                        meta = new RenvoDor.Properties.DoubleVectorProperty(definition as Serialization.DoubleVectorProperty);
                        break;
                    case PropertyType.StringVector:
                        meta = new RenvoDor.Properties.StringVectorProperty(definition as Serialization.StringVectorProperty);
                        break;
                    case PropertyType.FileList:
                        meta = new RenvoDor.Properties.FileListProperty(definition as Serialization.FileListProperty);
                        break;
                    case PropertyType.EnumVector:
                        meta = new RenvoDor.Properties.EnumVectorProperty(definition as Serialization.EnumVectorProperty);
                        break;
                    case PropertyType.DateTimeVector:
                        meta = new RenvoDor.Properties.DateTimeVectorProperty(definition as Serialization.DateTimeVectorProperty);
                        break;
                    case PropertyType.IntMatrix:
                        meta = new RenvoDor.Properties.IntMatrixProperty(definition as Serialization.IntMatrixProperty);
                        break;
                    case PropertyType.DoubleMatrix:
                        meta = new RenvoDor.Properties.DoubleMatrixProperty(definition as Serialization.DoubleMatrixProperty);
                        break;
                    case PropertyType.TimeSeries:
                        meta = new RenvoDor.Properties.TimeSeriesProperty(definition as Serialization.TimeSeriesProperty);
                        break;
                    case PropertyType.IntDoubleMatrix:
                        meta = new RenvoDor.Properties.IntDoubleMatrixProperty(definition as Serialization.IntDoubleMatrixProperty);
                        break;
                    case PropertyType.CalendarSeries:
                        meta = new RenvoDor.Properties.CalendarSeriesProperty(definition as Serialization.CalendarSeriesProperty);
                        break;
                    case PropertyType.TableFunction:
                        meta = new RenvoDor.Properties.TableFunctionProperty(definition as Serialization.TableFunctionProperty);
                        break;
                    case PropertyType.BrixVector:
                        meta = new RenvoDor.Properties.BrixVectorProperty(definition as Serialization.BrixVectorProperty);
                        break;
                    case PropertyType.PositionVector:
                        meta = new RenvoDor.Properties.PositionVectorProperty(definition as Serialization.PositionVectorProperty);
                        break;
                    case PropertyType.RefBrixDoubleMatrix:
                        meta = new RenvoDor.Properties.RefBrixDoubleMatrixProperty(definition as Serialization.RefBrixDoubleMatrixProperty);
                        break;
                    case PropertyType.Custom:
                        meta = new RenvoDor.Properties.CustomProperty(definition as Serialization.CustomProperty);
                        break;
                }
            }
            return meta;
        }

        #region brix/connection creation

        /// <summary>
        /// Maps each source instance Id to the new template id generated for it. Child links use it
        /// to point at the new definitions, and Dictionary.Add throws if the same instance is
        /// registered twice in one run.
        /// </summary>
        private static Dictionary<Guid, Guid> instanceMap = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Collects every brix definition created in the current run, in the order the definitions
        /// finish building.
        /// </summary>
        private static List<Brix> newBrix = new List<Brix>();
        /// <summary>
        /// Collects connection definitions created for connections that carry overridden
        /// properties.
        /// </summary>
        private static List<Connection> newConnections = new List<Connection>();

        /// <summary>
        /// Builds a user template set from a live brix. The root definition, plus its components
        /// and optionally its children, goes into newBrix. Connections in includeConnections that
        /// touch the instance become autoInclude entries. An instance with no template returns an
        /// empty set whose Items stays null.
        /// </summary>
        public static brixSet CreateBrixSet(IBrix instance, DranoNo.Platform.IAuthorInformation publisher, Model.ResourceInfo imageResource, string imageFile, bool includeChildren, IList<IConnection> includeConnections)
        {
            //setup
            newBrix.Clear();
            // The shared state is reset only here, so each call starts from empty collections;
            // calling NewBrixDef outside this method adds to the leftovers of the previous run.
            newConnections.Clear();
            instanceMap.Clear();
            int i = 0;
            brixSet set = new brixSet();

            if (instance.Template != null)
            {
                // The root is typed user while nested definitions are typed userComponent, which
                // decides, for example, whether the publisher description is kept.
                Brix brix = NewBrixDef(instance, publisher, Serialization.TemplateType.user, includeChildren);
                // The supplied image resource fields overwrite those on the new definition, and
                // the image file path is always set, even to null.
                if (imageResource != null)
                {
                    brix.image.assembly = imageResource.Assembly;
                    brix.image.manager = imageResource.ResourceManager;
                    brix.image.resource = imageResource.Resource;
                }
                brix.image.path = imageFile;

                // Only connections with the instance at one end and a non-null opposite end are
                // turned into autoInclude entries; all others are skipped.
                if (includeConnections != null)
                {
                    List<AutoInclude> autoIncludes = new List<AutoInclude>();
                    AutoInclude currInclude = null;

                    foreach (IConnection conn in includeConnections)
                    {
                        currInclude = null;
                        // For an outgoing connection, the entry names the target's template and
                        // records the target's current position.
                        if (conn.From == instance && conn.To != null)
                        {
                            currInclude = new AutoInclude();
                            currInclude.brix = conn.To.TemplateId.ToString();
                            currInclude.xloc = conn.To.Position.X;
                            currInclude.yloc = conn.To.Position.Y;
                        }
                        else if (conn.To == instance && conn.From != null)
                        {
                            // For an incoming connection, the entry names the source's template
                            // and records the source's position.
                            currInclude = new AutoInclude();
                            currInclude.brix = conn.From.TemplateId.ToString();
                            currInclude.connector = conn.TemplateId.ToString();
                            currInclude.xloc = conn.From.Position.X;
                            currInclude.yloc = conn.From.Position.Y;
                        }

                        // Whichever direction matched, the connector is set again here: to a new
                        // local connection definition when there are overrides, otherwise to the
                        // connection's own template id.
                        if (currInclude != null)
                        {
                            // A connection with overrides gets its own connection definition, so
                            // the overridden values are kept in the set.
                            if (conn.OverriddenProperties.Count > 0)
                            {
                                //if there are overrides create a new connection def and store this as a local conn
                                Connection localConn = NewConnectionDef(conn, publisher);
                                currInclude.connector = localConn.id;
                            }
                            else
                            {
                                currInclude.connector = conn.TemplateId.ToString();
                            }
                            autoIncludes.Add(currInclude);
                        }
                    }

                    // New entries are appended after any autoInclude entries InitChildren already
                    // wrote, so existing child includes and links keep their positions.
                    if (autoIncludes.Count > 0)
                    {
                        Object[] oldAuto = null;
                        if (brix.autoInclude != null)
                        {
                            oldAuto = new object[brix.autoInclude.Length];
                            brix.autoInclude.CopyTo(oldAuto, 0);
                        }
                        int autoSize = autoIncludes.Count;
                        if (oldAuto != null) autoSize += oldAuto.Length;

                        // The combined length is the old count plus the new count; for example, 3
                        // existing child entries plus 2 connection entries give an array of 5,
                        // with the new ones at indices 3 and 4.
                        brix.autoInclude = new object[autoSize];
                        i = 0;
                        if (oldAuto != null)
                        {
                            for (int a = 0; a < oldAuto.Length; a++)
                            {
                                brix.autoInclude[i++] = oldAuto[a];
                            }
                        }

                        for (int a = 0; a < autoIncludes.Count; a++)
                        {
                            brix.autoInclude[i++] = autoIncludes[a];
                        }
                    }
                }
    
                //provide the array of new definitions
                set.Items = new Serialization.Template[newBrix.Count + newConnections.Count];
                i = 0;
                // Brix definitions come first in Items, then connection definitions, each in
                // creation order.
                foreach (Brix br in newBrix)
                {
                    set.Items[i++] = br;
                }
                foreach (Connection con in newConnections)
                {
                    set.Items[i++] = con;
                }
            }
            // The set reflects the shared lists at this moment; a later run clears and refills
            // them.
            return set;
        }

        /// <summary>
        /// Builds a brix definition for one instance with a new random id and the instance's
        /// template id as parent. It recurses into components, and into children when
        /// includeChildren is true. Every definition it builds, nested ones included, is registered
        /// in the shared map and list.
        /// </summary>
        public static Brix NewBrixDef(IBrix instance, DranoNo.Platform.IAuthorInformation publisher, Serialization.TemplateType type, bool includeChildren)
        {
            Brix brix = new Brix();
            brix.type = type;
            brix.name = instance.Name;
            // The new Guid becomes both the definition's id and the value mapped from the instance
            // Id at the end of the method.
            Guid newId = Guid.NewGuid();
            brix.id = newId.ToString();
            brix.parent = instance.TemplateId.ToString();
            // The singleton flag is copied only when the template is an IBrixTemplate; otherwise
            // the field keeps its default.
            if (instance.Template is IBrixTemplate)
                brix.singleton = ((IBrixTemplate)instance.Template).Singleton;
            // A null publisher still produces an empty Publisher element rather than leaving the
            // field null.
            if (publisher != null)
                brix.publisher = InitPublisher(publisher, type);
            else
                brix.publisher = new Publisher();
            brix.image = new Serialization.ResourceInfo();
            // Only component-typed definitions inherit the source template's image; the user-typed
            // root gets its image from CreateBrixSet instead.
            if (type == Serialization.TemplateType.userComponent)
            {
                brix.image.path = instance.Template.ImageFile;
                if (instance.Template.ImageResource != null)
                {
                    brix.image.assembly = instance.Template.ImageResource.Assembly;
                    brix.image.manager = instance.Template.ImageResource.ResourceManager;
                    brix.image.resource = instance.Template.ImageResource.Resource;
                }
            }
            //init any components
            if (instance.HasComponents)
            {
                // Only components that are themselves IBrix are turned into definitions, so other
                // property owners are left out of the components array.
                List<string> components = new List<string>();
                foreach (IPropertyOwner prop in instance.Components.Values)
                {
                    IBrix compBrix = prop as IBrix;
                    if (compBrix != null)
                    {
                        // The recursion adds each component's definition to newBrix before its
                        // owner, so nested definitions appear before the one that contains them.
                        Brix compDef = NewBrixDef(compBrix, publisher, Serialization.TemplateType.userComponent, includeChildren);
                        components.Add(compDef.id);
                    }
                }
                // The components array holds only id references to definitions that are stored
                // separately in the set.
                brix.components = new Component[components.Count];
                int i = 0;
                foreach (string comp in components)
                {
                    Component nextComp = new Component();
                    nextComp.id = comp;
                    brix.components[i++] = nextComp;
                }
                components.Clear();
                components = null;
            }
            //init any overrides
            InitOverrides(brix, instance);
            //init any children
            if (includeChildren)
                InitChildren(brix, instance, publisher);
            // Registration happens after the components and children are built. For a root with
            // two children, newBrix ends as child one, child two, then root.
            instanceMap.Add(instance.Id, newId);
            newBrix.Add(brix);
            return brix;
        }

        /// <summary>
        /// Builds a component-typed connection definition with a new id, carrying the connection's
        /// overrides and registering it in the shared map and list, as NewBrixDef does for brix.
        /// </summary>
        private static Connection NewConnectionDef(IConnection instance, DranoNo.Platform.IAuthorInformation publisher)
        {
            Connection conn = new Connection();
            // Local connection definitions are always typed userComponent, whatever the template
            // type of the brix they belong to.
            conn.type = Serialization.TemplateType.userComponent;
            conn.name = instance.Name;
            Guid newId = Guid.NewGuid();
            conn.id = newId.ToString();
            conn.parent = instance.TemplateId.ToString();
            // As in NewBrixDef, a missing publisher yields an empty Publisher element.
            if (publisher != null)
                conn.publisher = InitPublisher(publisher, Serialization.TemplateType.userComponent);
            else
                conn.publisher = new Publisher();
            //init any overrides
            InitOverrides(conn, instance);
            // Connection instances share the Id map with brix, so a connection Id must not collide
            // with one already registered in the same run.
            instanceMap.Add(instance.Id, newId);
            newConnections.Add(conn);
            return conn;
        }

        /// <summary>
        /// Copies author details into a serializable Publisher. The description is kept only for
        /// user-typed templates and is blanked for components, so it describes just the top-level
        /// template.
        /// </summary>
        private static Publisher InitPublisher(DranoNo.Platform.IAuthorInformation publisher, Serialization.TemplateType type)
        {
            Publisher pub = new Publisher();
            pub.author = publisher.Name;
            if (type == Serialization.TemplateType.user)
                pub.description = publisher.Description;
            else
                pub.description = string.Empty;
            pub.firm = publisher.Firm;
            pub.phone = publisher.Phone;
            pub.web = publisher.Web;
            // publisher.Version is read without a null check, so callers must supply an author
            // with a version.
            pub.version = new VersionInfo();
            pub.version.major = publisher.Version.Major;
            pub.version.minor = publisher.Version.Minor;
            pub.version.revision = publisher.Version.Revision;
            return pub;
        }

        /// <summary>
        /// Writes one Override per overridden property, in the order the instance lists them; with
        /// no overrides the array is empty rather than null.
        /// </summary>
        private static void InitOverrides(Brix brix, IBrix instance)
        {
            brix.overrides = new Override[instance.OverriddenProperties.Count];
            int i = 0;
            foreach (IMetaProperty meta in instance.OverriddenProperties)
            {
                // The current value is read by the property's key and serialized by InitOverride.
                brix.overrides[i++] = InitOverride(meta, instance.GetValue(meta.Key));
            }
        }

        /// <summary>
        /// Does the same for connections, producing an Override array sized to the
        /// overridden-property count.
        /// </summary>
        private static void InitOverrides(Connection connection, IConnection instance)
        {
            connection.overrides = new Override[instance.OverriddenProperties.Count];
            int i = 0;
            foreach (IMetaProperty meta in instance.OverriddenProperties)
            {
                connection.overrides[i++] = InitOverride(meta, instance.GetValue(meta.Key));
            }
        }

        /// <summary>
        /// Turns child brix and child connections into autoInclude and autoLink entries on the
        /// parent definition, recursing into each child with includeChildren set, so the whole
        /// subtree is captured.
        /// </summary>
        private static void InitChildren(Brix brix, IBrix instance, DranoNo.Platform.IAuthorInformation publisher)
        {
            if (instance.HasChildren)
            {
                IList<IBrix> children = instance.ChildBrix;
                List<AutoInclude> autoIncludes = new List<AutoInclude>();
                List<AutoLink> autoLinks = new List<AutoLink>();
                AutoInclude currInclude = null;
                AutoLink currLink = null;
                // All children are defined first, so the Id map holds every child's new id before
                // any connection is translated below.
                foreach (IBrix child in children)
                {
                    // Each child's entry references the new definition id, not the child's
                    // original template, and keeps the child's current position.
                    Brix def = NewBrixDef(child, publisher, Serialization.TemplateType.userComponent, true);
                    currInclude = new AutoInclude();
                    currInclude.brix = def.id;
                    currInclude.xloc = child.Position.X;
                    currInclude.yloc = child.Position.Y;
                    autoIncludes.Add(currInclude);
                }

                if (instance.HasConnections)
                {
                    foreach (IConnection conn in instance.ChildConnections)
                    {
                        currLink = new AutoLink();
                        if (conn.From != null)
                        {
                            Guid guid;
                            // A connection end that is not in the map leaves from or to null on
                            // the link, for example when it points outside the copied subtree.
                            if (instanceMap.TryGetValue(conn.FromId, out guid))
                                currLink.from = guid.ToString();
                        }
                        if (conn.To != null)
                        {
                            Guid guid;
                            if (instanceMap.TryGetValue(conn.ToId, out guid))
                                currLink.to = guid.ToString();
                        }
                        // As in CreateBrixSet, a connection with overrides gets a local
                        // definition, and the link refers to that definition's id.
                        if (conn.OverriddenProperties.Count > 0)
                        {
                            //if there are overrides create a new connection def and store this as a local conn
                            Connection localConn = NewConnectionDef(conn, publisher);
                            currLink.connector = localConn.id;
                        }
                        else
                        {
                            currLink.connector = conn.TemplateId.ToString();
                        }
                        autoLinks.Add(currLink);
                    }
                }
                // With no children and no links, autoInclude is left untouched; otherwise the
                // includes are written first, followed by the links.
                if ((autoIncludes.Count + autoLinks.Count) > 0)
                {
                    brix.autoInclude = new object[autoIncludes.Count + autoLinks.Count];
                    int i = 0;
                    foreach (AutoInclude ai in autoIncludes)
                    {
                        brix.autoInclude[i++] = ai;
                    }
                    foreach (AutoLink al in autoLinks)
                    {
                        brix.autoInclude[i++] = al;
                    }
                }
            }
        }

        /// <summary>
        /// Creates an Override element from the given property and value.
        /// </summary>
        public static Override InitOverride(IMetaProperty meta, object val)
        {
            // The override element is named after the property type lowercased, so
            // PropertyType.DoubleVector becomes the choice value for "doublevector", parsed
            // ignoring case.
            Override over = new Override();
            over.key = meta.Key;
            // A data-bound value is stored as an external choice, whatever the property's type.
            if (val is DataBindingValue)
                over.ItemElementName = ItemChoiceType.external;
            else
                over.ItemElementName = (ItemChoiceType)Enum.Parse(typeof(ItemChoiceType), meta.Type.ToString().ToLowerInvariant(), true);
            // The property itself converts the value into its XML form, so each property kind
            // controls its own serialization.
            over.Item = meta.ValueToXml(val);
            return over;
        }
        #endregion

        #region property handlers
        /// <summary>
        /// ORs together the flag for each listed distribution, matching names ignoring case; a null
        /// array gives None, and a list of two kinds gives the union of their flags.
        /// </summary>
        public static DistributionTypes GetDistribution(DistributionType[] dist)
        {
            DistributionTypes dists = DistributionTypes.None;
            if (dist != null)
            {
                foreach (DistributionType d in dist)
                    dists |= (DistributionTypes) Enum.Parse(typeof(DistributionTypes), d.ToString(), true);
            }
            return dists;
        }

        /// <summary>
        /// Turns the serialized unit list into a flags value; for example, values Seconds and
        /// Minutes give TimeScales.Seconds | TimeScales.Minutes. A null list or null values gives
        /// None.
        /// </summary>
        public static TimeScales GetTimeScale(TimescaleUnits scales)
        {
            TimeScales timescale = TimeScales.None;
            if (scales != null && scales.values != null)
            {
                foreach (TimeScale timeScale in scales.values)
                {
                    timescale |= (TimeScales) Enum.Parse(typeof(TimeScales), timeScale.ToString(), true);
                }
            }
            return timescale;
        }

        /// <summary>
        /// Does the reverse: each set flag becomes one list entry, always from milliseconds up to
        /// decades whatever order the flags were combined in. The method returns null when no
        /// listed flag is set.
        /// </summary>
        public static TimescaleUnits GetTimeScaleList(TimeScales scale, TimeScales defaultScale)
        {
            List<TimeScale> times = new List<TimeScale>();
            // Each test requires every bit of the flag, so a combined input such as Seconds |
            // Hours adds Seconds and then Hours.
            if ((scale & TimeScales.Milliseconds) == TimeScales.Milliseconds) times.Add(TimeScale.Milliseconds);
            if ((scale & TimeScales.Seconds) == TimeScales.Seconds) times.Add(TimeScale.Seconds);
            if ((scale & TimeScales.Minutes) == TimeScales.Minutes) times.Add(TimeScale.Minutes);
            if ((scale & TimeScales.Hours) == TimeScales.Hours) times.Add(TimeScale.Hours);
            if ((scale & TimeScales.Days) == TimeScales.Days) times.Add(TimeScale.Days);
            if ((scale & TimeScales.Weeks) == TimeScales.Weeks) times.Add(TimeScale.Weeks);
            if ((scale & TimeScales.Months) == TimeScales.Months) times.Add(TimeScale.Months);
            if ((scale & TimeScales.Years) == TimeScales.Years) times.Add(TimeScale.Years);
            if ((scale & TimeScales.Decades) == TimeScales.Decades) times.Add(TimeScale.Decades);

            TimescaleUnits tsUnits = null;
            if (times.Count > 0)
            {
                tsUnits = new TimescaleUnits();
                tsUnits.values = new TimeScale[times.Count];
                for (int i = 0; i < times.Count; i++)
                {
                    tsUnits.values[i] = times[i];
                }
                // The default is set only when defaultScale is exactly one unit; a combined value
                // matches no case and leaves the default unset. The default is not checked against
                // the listed units.
                if (defaultScale != TimeScales.None)
                {
                    switch (defaultScale)
                    {
                        case TimeScales.Milliseconds:
                            tsUnits.@default = TimeScale.Milliseconds;
                            break;
                        case TimeScales.Seconds:
                            tsUnits.@default = TimeScale.Seconds;
                            break;
                        case TimeScales.Minutes:
                            tsUnits.@default = TimeScale.Minutes;
                            break;
                        case TimeScales.Hours:
                            tsUnits.@default = TimeScale.Hours;
                            break;
                        case TimeScales.Days:
                            tsUnits.@default = TimeScale.Days;
                            break;
                        case TimeScales.Weeks:
                            tsUnits.@default = TimeScale.Weeks;
                            break;
                        case TimeScales.Months:
                            tsUnits.@default = TimeScale.Months;
                            break;
                        case TimeScales.Years:
                            tsUnits.@default = TimeScale.Years;
                            break;
                        case TimeScales.Decades:
                            tsUnits.@default = TimeScale.Decades;
                            break;
                    }
                }
            }

            return tsUnits;
        }
        #endregion

        /// <summary>
        /// These four handlers are attached to deserialization events by the template loaders and
        /// do nothing, so unknown attributes, nodes, elements and unreferenced objects are skipped
        /// silently.
        /// </summary>
        private static void UnknownAttribs(object sender, XmlAttributeEventArgs e)
        {
        }

        private static void UnknownNode(object sender, XmlNodeEventArgs e)
        {
        }

        private static void UnknownElement(object sender, XmlElementEventArgs e)
        {
        }

        private static void UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
        {
        }

        /// <summary>
        /// Deserializes a document template, ignoring unknown content through the empty handlers.
        /// It returns null only on OutOfMemoryException; other errors reach the caller.
        /// </summary>
        public static DocTemplate LoadDocTemplate(string filepath)
        {
            DocTemplate doc = null;
            using (XmlReader reader = XmlReader.Create(filepath))
            {
                try
                {
                    // The event set is passed to Deserialize, so these handlers apply to this read
                    // only.
                    XmlDeserializationEvents events = new XmlDeserializationEvents();
                    events.OnUnknownAttribute += new XmlAttributeEventHandler(UnknownAttribs);
                    events.OnUnknownNode += new XmlNodeEventHandler(UnknownNode);
                    events.OnUnknownElement += new XmlElementEventHandler(UnknownElement);
                    events.OnUnreferencedObject += new UnreferencedObjectEventHandler(UnreferencedObject);
                    
                    doc = new DocTemplate();
                    XmlSerializer xs = new XmlSerializer(typeof(DocTemplate));
                    // The empty instance built above is discarded in favour of the deserialized
                    // one.
                    doc = (DocTemplate)xs.Deserialize(reader, events);
                }
                catch (OutOfMemoryException)
                {
                    // Only running out of memory is turned into a null result here.
                    doc = null;
                }
                return doc;
            }
        }

        /// <summary>
        /// Loads a view template the same way LoadDocTemplate loads a document template, with the
        /// same silent handlers and the same null result on out-of-memory.
        /// </summary>
        public static viewTemplate LoadViewTemplate(string filepath)
        {
            viewTemplate view = null;
            using (XmlReader reader = XmlReader.Create(filepath))
            {
                try
                {
                    XmlDeserializationEvents events = new XmlDeserializationEvents();
                    events.OnUnknownAttribute += new XmlAttributeEventHandler(UnknownAttribs);
                    events.OnUnknownNode += new XmlNodeEventHandler(UnknownNode);
                    events.OnUnknownElement += new XmlElementEventHandler(UnknownElement);
                    events.OnUnreferencedObject += new UnreferencedObjectEventHandler(UnreferencedObject);

                    view = new viewTemplate();
                    XmlSerializer xs = new XmlSerializer(typeof(viewTemplate));
                    // The deserialized view replaces the placeholder; the using block then
                    // disposes the reader after the return value is chosen.
                    view = (viewTemplate)xs.Deserialize(reader, events);
                }
                catch (OutOfMemoryException)
                {
                    view = null;
                }
                return view;
            }
        }
    }
}
