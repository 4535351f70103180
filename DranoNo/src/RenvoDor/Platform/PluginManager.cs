using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Policy;
using System.Reflection;
using System.Globalization;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Resources;
using System.Xml.Schema;
using System.Xml.Serialization;

using DranoNo;
using DranoNo.Licensing;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform.Serialization;

using ResourceInfo = RenvoDor.Model.ResourceInfo;

namespace RenvoDor.Platform
{
	/// <summary>
	/// Provides a simple mechanism for discovering DranoNo plugins within the
	/// application's execution path.
	/// </summary>
	/// <remarks>
	/// <para>
	///   This class provides a simple way to locate available plugins as .NET types.  It will look
	///   in the application's installation directory for .NET DLL assemblies, parses through their 
	///   exported types, and determines if the class or interface is a match for an DranoNo plugins.
	/// </para>
	/// </remarks>
	public sealed class PluginManager : MarshalByRefObject
	{
		#region Constructor

		private PluginManager(){}

		#endregion

		#region Public Static Methods

		public static Image GetImage(string assemblyName, string rsrcMgr, string rsrc)
		{
			return GetImage(new ResourceInfo(assemblyName, rsrcMgr, rsrc));
		}

		public static IDictionary<string, System.Drawing.Image> GetImages(string assemblyPath, string rsrcMgr)
		{
			AppDomain temp = AppDomain.CurrentDomain;
			string assemblyName = Assembly.GetExecutingAssembly().FullName;
			BindingFlags flags = BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic;
			// The constructor is private, so NonPublic binding is needed to create the manager
			// through the domain.
			PluginManager manager = (PluginManager)temp.CreateInstanceAndUnwrap(
				 assemblyName, typeof(PluginManager).ToString(), false,
				   flags, null, null, null, null, null);
			if (manager == null)
			{
				throw new DllNotFoundException(Resources.exManagerNotFound);
			}
			try
			{
				string  assemblyFullName = manager.DiscoverInstanceAssembly(assemblyPath, null);
				return GetImagesHelper(assemblyFullName, assemblyPath, rsrcMgr);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
			}
		}


		public static string GetRelativePath(string fullPath)
		{
			string relPath = GetRelativePath(fullPath, AppDomain.CurrentDomain.BaseDirectory);
			// The next root is tried only when the result still equals the input, ignoring case.
			// The roots are the application base, then common data, then per-user data.
			if (string.Compare(relPath, fullPath, true) == 0)
			{
				relPath = GetRelativePath(fullPath, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
				if (string.Compare(relPath, fullPath, true) == 0)
				{
					relPath = GetRelativePath(fullPath, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
					if (string.Compare(relPath, fullPath, true) == 0)
						relPath = fullPath;
				}
			}

			return relPath;
		}

		public static string GetRelativePath(string refPath, string basePath)
		{
			Uri refUri = new Uri(refPath);
			Uri baseUri = new Uri(basePath);

			Uri relUri = baseUri.MakeRelativeUri(refUri);

			// Uri escapes spaces as %20; only those are turned back, and other escapes stay.
			// Example: base "C:\App\" and "C:\App\My Addins\a.dll" give "My Addins/a.dll".
			return relUri.ToString().Replace("%20", " ");
		}

		public static Edition ActiveEdition { get; set; }

		public static string GetAbsolutePath(string relPath, string basePath)
		{
			Uri baseUri = new Uri(basePath);
			Uri refUri = new Uri(baseUri, relPath);

			// The local file path, unescaped, so a path with spaces can be opened again.
			return refUri.LocalPath;
		}

		public static Image GetImage(ResourceInfo rsrc)
		{
			byte[] image = null;
			Image result = null;

			if (rsrc != null)
			{
				PluginManager manager = new PluginManager();
				if (manager == null)
				{
					throw new DllNotFoundException(Resources.exManagerNotFound);
				}

				image = manager.LoadImageFromAssembly(rsrc.Path, rsrc.Assembly, rsrc.ResourceManager, rsrc.Resource);
				// A missing resource or an empty byte array both give a null image.
				if ((image != null) && (image.Length > 0))
				{
					using (System.IO.MemoryStream ms = new System.IO.MemoryStream(image))
					{
						using (System.Drawing.Bitmap temp = new System.Drawing.Bitmap(ms))
						{
							result = new System.Drawing.Bitmap(temp);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Tests the validity of the specified class.
		/// </summary>
		/// <param name="classInfo">The class structure to examine.</param>
		/// <returns>True if class is valid, false if class structure is invalid.</returns>
		public static bool IsValidClass(IClassInfo classInfo)
		{
			bool result = false;
			// The class is created in a throwaway domain, so its assembly is not left loaded here.
			// The domain is unloaded even on failure. Only the listed load and activation
			// exceptions turn into false; others propagate. A null classInfo gives false.
			AppDomain domain = AppDomain.CreateDomain("TempDom" + Guid.NewGuid().ToString());

			// Make AppDomain aware of the DranoNo.Platform.dll assembly
			string dranoNoPlatform = Assembly.GetExecutingAssembly().FullName;
			domain.Load(dranoNoPlatform);

			try
			{
				if (classInfo != null)
				{
					domain.CreateInstanceAndUnwrap(classInfo.Assembly, classInfo.Type);
					result = true;
				}
			}
			catch (ArgumentNullException)
			{ }
			catch (MissingMethodException)
			{ }
			catch (TypeLoadException)
			{ }
			catch (FileNotFoundException)
			{ }
			catch (FileLoadException)
			{ }
			catch (MethodAccessException)
			{ }
			catch (AppDomainUnloadedException)
			{ }
			catch (BadImageFormatException)
			{ }
			finally
			{ AppDomain.Unload(domain); }

			return result;
		}

		/// <summary>
		/// Load the implemented types of an assembly which are also derived from
		/// an interface type.
		/// </summary>
		/// <param name="assemblyPath">Path and name of the source assembly.</param>
		/// <param name="refType">The type to search in the assembly.</param>
		/// <returns>An array of the matching types.</returns>
		public static Type[] LoadTypes(string assemblyPath, Type refType)
		{
			if (refType == null)
				return null;

			string dranoNoPlatform = Assembly.GetExecutingAssembly().FullName;
			AppDomain temp = AppDomain.CurrentDomain;
			BindingFlags flags = BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic;
			PluginManager manager = (PluginManager)temp.CreateInstanceAndUnwrap(
				  dranoNoPlatform, typeof(PluginManager).ToString(), false,
				  flags, null, null, null, null, null);

			if (manager == null)
			{
				throw new DllNotFoundException(Resources.exManagerNotFound);
			}

			try
			{
				// An interface selects the Interface test; any other type uses BaseClass.
				// IncludeType throws ArgumentException if refType is sealed or not a class.
				PluginCriteria criteria = (refType.IsInterface) ? PluginCriteria.Interface : PluginCriteria.BaseClass;
				string assemblyName = manager.DiscoverInstanceAssembly(assemblyPath, null);
				return LoadTypesHelper(assemblyName, assemblyPath, criteria, refType);
			}
			finally
			{ }
		}

		/// <summary>
		/// Generates a string array containing the resources within an assembly.
		/// </summary>
		/// <param name="assemblyPath">Path and name of the target assembly.</param>
		/// <returns>A string array containing the resource names.</returns>
		public static string[] GetResourceNames(string assemblyPath)
		{
			string dranoNoPlatform = Assembly.GetExecutingAssembly().FullName;
			AppDomain temp = AppDomain.CurrentDomain;
			BindingFlags flags = BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic;
			PluginManager manager = (PluginManager)temp.CreateInstanceAndUnwrap(
				  dranoNoPlatform, typeof(PluginManager).ToString(), false,
				  flags, null, null, null, null, null);
			if (manager == null)
			{
				throw new DllNotFoundException(Resources.exManagerNotFound);
			}
			try
			{
				string assemblyName = manager.DiscoverInstanceAssembly(assemblyPath, null);
				return GetResourceNamesHelper(assemblyName, assemblyPath);
			}
			finally
			{ }
		}

		#endregion

		#region Private Static Methods

		private static bool FindPluginCodeGroup(CodeGroup root, string url)
		{
			bool result = false;
			IList groupList = root.Children;
			// Groups are matched by name, and the name joins the entry assembly's name and the
			// url. The same url under another application therefore gets its own group.
			string groupName = GenerateCodeGroupName(url);

			foreach (CodeGroup group in groupList)
			{
				if (group.Name == groupName)
				{
					result = true;
					break;
				}
			}

			return result;
		}

		private static void MakePluginCodeGroup(PolicyLevel level, CodeGroup root, string url)
		{
			IMembershipCondition membership = new UrlMembershipCondition(url);
			// Everything under url gets the named "Internet" permission set. SavePolicyLevel keeps
			// the change after the process ends.
			PermissionSet permissions = level.GetNamedPermissionSet("Internet");
			Type permType = permissions.GetType();
			PolicyStatement policy = new PolicyStatement(permissions, PolicyStatementAttribute.All);
			UnionCodeGroup group = new UnionCodeGroup(membership, policy);
			group.Description = String.Format(CultureInfo.CurrentCulture, Resources.infoDescription,
				url, Assembly.GetEntryAssembly().CodeBase);
			group.Name = PluginManager.GenerateCodeGroupName(url);
			root.AddChild(group);
			SecurityManager.SavePolicyLevel(level);
		}


		private static string GenerateCodeGroupName(string url)
		{
			string applicationName = Assembly.GetEntryAssembly().GetName().Name;

			return String.Format(CultureInfo.CurrentCulture, "{0}-{1}", applicationName, url);
		}


		private static PolicyLevel FindMachinePolicy()
		{
			PolicyLevel result = null;
			IEnumerator enumerator = SecurityManager.PolicyHierarchy();

			enumerator.Reset();
			while (enumerator.MoveNext())
			{
				PolicyLevel level = (PolicyLevel)enumerator.Current;
				// The level is found by its label; the result is null if none is labelled
				// "Machine".
				if (level.Label == "Machine")
				{
					result = level;
					break;
				}
			}
			return result;
		}


		private static string MakePathUrl(string path)
		{
			StringBuilder url = new StringBuilder("file://");
			url.Append(path);
			int len = url.Length;
			for (int i = 0; i < len; i++)
			{
				if (url[i] == '\\')
					url[i] = '/';
			}
			if (url[url.Length - 1] != '/')
				url.Append("/*");
			else
				url.Append("*");

			return url.ToString().ToLower(CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Constructs an array of plugin types from a dictionary of assemblies.
		/// </summary>
		/// <param name="assemblies">Dictionary of string pairs of Assembly.FullName and Assembly.CodeBase</param>
		/// <returns>Array of the matching types</returns>
		/// <remarks>
		/// <b>NOTE:</b><br/>
		/// If any assembly fails to load, null is returned. This method does <b>NOT</b> check
		/// the supporting assemblies.
		/// </remarks>
		private static Type[] LoadPluginTypesHelper(Dictionary<string, string> assemblies, 
			PluginCriteria criteria, Type criteriaType)
		{
			ArrayList pluginTypes = new ArrayList();

			foreach (KeyValuePair<string, string> pair in assemblies)
			{
				Assembly assembly = null;
				try
				{
					AssemblyName name = new AssemblyName(pair.Key);
					name.CodeBase = pair.Value;
					assembly = Assembly.Load(name);
				}
				catch (FileLoadException)
				{}
				catch (ArgumentNullException)
				{}
				catch (BadImageFormatException)
				{}

				// One assembly failing to load discards every type already found and returns null.
				if (assembly == null)
					return null;

				// Use exhaustive test for type matching by iterating and checking derivation
				Type[] types = assembly.GetExportedTypes();
				foreach (Type pluginType in types)
				{
					if (IncludeType(pluginType, criteria, criteriaType))
					{
						pluginTypes.Add(pluginType);
					}
				}
			}
			
			return (Type[])pluginTypes.ToArray(typeof(Type));
			
		}

		/// <summary>
		/// Constructs an array of the types of an assembly that match the criteria.
		/// </summary>
		/// <param name="assemblyName">Full name of the source assembly.</param>
		/// <param name="assemblyPath">Path of the source assembly.</param>
		/// <returns>Array of the matching types</returns>
		/// <remarks>
		/// <b>NOTE:</b><br/>
		/// If the assembly fails to load, null is returned. This method does <b>NOT</b> check
		/// the supporting assemblies.
		/// </remarks>
		private static Type[] LoadTypesHelper(string assemblyName, string assemblyPath,
			PluginCriteria criteria, Type criteriaType)
		{
			ArrayList pluginTypes = new ArrayList();

			// Test the assembly for any type derived from the specified criteria type
			Assembly assembly = null;
			try
			{
				AssemblyName name = new AssemblyName(assemblyName);
				name.CodeBase = assemblyPath;
				assembly = Assembly.Load(name);
			}
			catch (FileLoadException)
			{ }
			catch (ArgumentNullException)
			{ }
			catch (BadImageFormatException)
			{ }

			if (assembly == null)
				return null;

			try
			{
				// GetTypes includes non-public types, unlike the GetExportedTypes scan used for
				// plugin assemblies.
				Type[] types = assembly.GetTypes();

				foreach (Type t in types)
				{
					if (IncludeType(t, criteria, criteriaType))
					{
						pluginTypes.Add(t);
					}
				}
			}
			catch (ReflectionTypeLoadException ex)
			{
				// Only the first loader exception is reported, using the first two comma-separated
				// parts of its message. With no loader exceptions, the error is swallowed and an
				// empty array is returned.
				if (ex.LoaderExceptions.Length > 0)
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("Selected assembly is not compatible with this version of DranoNo\r\n");
					string[] temp = ex.LoaderExceptions[0].Message.Split(',');
					if (temp.Length >= 2)
					{
						sb.Append(temp[0]);
						sb.Append(" ");
						sb.Append(temp[1]);
					}
					throw new Exception(sb.ToString());
				}
			}
			return (Type[])pluginTypes.ToArray(typeof(Type));
		}

		/// <summary>
		/// Generates a string array containing the resources within an assembly.
		/// </summary>
		/// <param name="assemblyPath">Path and name of the target assembly.</param>
		/// <returns>A string array containing the resource names.</returns>
		private static string[] GetResourceNamesHelper(string assemblyName, string assemblyPath)
		{
			Assembly assembly = null;
			try
			{
				AssemblyName name = new AssemblyName(assemblyName);
				name.CodeBase = assemblyPath;
				assembly = Assembly.Load(name);
			}
			catch (FileLoadException)
			{ }
			catch (ArgumentNullException)
			{ }
			catch (BadImageFormatException)
			{ }

			if (assembly == null)
				return null;
			else
				return assembly.GetManifestResourceNames();
		}


		/// <summary>
		/// Creates an instance of the specified class and returns the reference to it.
		/// </summary>
		/// <param name="assemblyName">The source assembly name.</param>
		/// <param name="assemblyPath">The source assembly full path.</param>
		/// <param name="classInfo">Plugin class structure.</param>
		/// <returns>References to the class instance.</returns>
		/// <remarks>
		/// <b>NOTE:</b> <br/>
		/// If the class structure is null or invalid, the method will return null.
		/// </remarks>
		private static object CreateInstanceHelper(string assemblyName, string assemblyPath, IClassInfo classInfo)
		{
			object result = null;

			try
			{
				try
				{
					// First attempt to create from current domain
					result = Activator.CreateInstance(AppDomain.CurrentDomain, classInfo.Assembly, classInfo.Type).Unwrap();
				}
				catch (Exception ex)
				{
					string msg = ex.Message;
				}

				if (result == null)
				{
					AssemblyName name = new AssemblyName(assemblyName);
					name.CodeBase = assemblyPath;
					Assembly assembly = Assembly.Load(name);
					if (assembly != null)
					{
						// Assembly.CreateInstance returns null when the type name is not found.
						result = assembly.CreateInstance(classInfo.Type);
					}
				}
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
			}
			return result;
		}

		private Dictionary<string, string> DiscoverPluginAssembliesHelper(string path,
			PluginCriteria criteria, Type criteriaType, string extension)
		{
			string[] files = null;
			Dictionary<string, string> results = new Dictionary<string, string>();

			// Path.Combine lets an absolute path replace the base directory.
			path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

			files = Directory.GetFiles(path, extension);
			if (files.Length > 0)
			{
				// assemblies found: loop 'em, and test assemblies for matching types
				foreach (string fileName in files)
				{
					try
					{
						Assembly assembly = Assembly.LoadFrom(fileName);

						// Use exhaustive test for type matching by iterating and checking derivation
						Type[] types = assembly.GetTypes();
						foreach (Type t in types)
						{
							if (IncludeType(t, criteria, criteriaType))
							{
								// Each assembly is recorded once, at its first matching type.
								results.Add(assembly.FullName, fileName);
								break;
							}
						}
					}
					catch (ReflectionTypeLoadException)
					{ }
				}
			}

			return results;
		}

		private static bool IncludeType(Type type, PluginCriteria criteria, Type criteriaType)
		{
			bool result = false;
			switch (criteria)
			{
				case PluginCriteria.Interface:
					if (!criteriaType.IsInterface)
					{
						throw new ArgumentException(Resources.exCriteriaMismatch);
					}

					// Type implements the specified Interface in it's type heirarchy
					result = criteriaType.IsAssignableFrom(type);
					break;

				case PluginCriteria.BaseClass:
					if (!criteriaType.IsClass || criteriaType.IsSealed)
					{
						throw new ArgumentException(Resources.exCriteriaMismatch);
					}

					// Type has the specified Base Class in it's type heirarchy
					result = criteriaType.IsAssignableFrom(type);
					break;

				case PluginCriteria.CustomAttribute:
					if (!(typeof(Attribute).IsAssignableFrom(criteriaType)))
					{
						throw new ArgumentException(Resources.exCriteriaMismatch);
					}

					// Type's attributes include the specified, custom attribute type
					result = type.IsDefined(criteriaType, true);
					break;

				default:
					throw new ArgumentException(Resources.exInvalidCriteria);
			}

			return result;
		}

		/// <summary>
		/// Creates an instance of the specified class and returns the reference to it.
		/// </summary>
		/// <param name="classInfo">Plugin class structure.</param>
		/// <returns>References to the class instance.</returns>
		/// <remarks>
		/// <b>NOTE:</b> <br/>
		/// 1) If the class structure is null or invalid, the method will return null. <br/>
		/// 2) Assembly loading subsequent calls will not be able to load assembly successfully unless it is 
		/// the first call of ths method in the application process.
		/// 3) Make sure to specify full path to the executable in order to avoid AppDomain problems 
		/// if plugin types are defined in other assemblies.
		/// </remarks>
		public static object CreateInstance(IClassInfo classInfo)
		{
			object result = null;
			string programsDir = AppDomain.CurrentDomain.BaseDirectory;
			string programDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DranoNo\\");

			if (classInfo == null)
				return null;

			PluginManager manager = new PluginManager();
			if (manager == null)
			{
				throw new DllNotFoundException(Resources.exManagerNotFound);
			}

			// The assembly file is searched for in the base directory, then per-user data\DranoNo,
			// then common data\DranoNo, each joined with Path. For example, Path "Addins" and
			// Assembly "Foo" give "<base>\Addins\Foo.dll". The last candidate is used even if it
			// does not exist.
			string path = programsDir;
			if (classInfo.Path != null)
				path = Path.Combine(programsDir, classInfo.Path);
			path = Path.Combine(path, classInfo.Assembly + ".dll");
			if (!File.Exists(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DranoNo\\" + classInfo.Path);
				path = Path.Combine(path, classInfo.Assembly + ".dll");
			}
			if (!File.Exists(path))
			{
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DranoNo\\" + classInfo.Path);
				path = Path.Combine(path, classInfo.Assembly + ".dll");
			}
			try
			{
				result = CreateInstanceHelper(classInfo.Assembly, path, classInfo);
			}
			catch
			{}
			return result;
		}


		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			// The simple name is the text before the first comma of the display name. Requests for
			// RenvoDor are answered with the DranoNo assembly.
			string temp = args.Name.Substring(0, args.Name.IndexOf(','));
			temp = temp == "RenvoDor" ? "DranoNo" : temp;
			try
			{
				// An already-loaded assembly with the same simple name wins, whatever its version.
				// Otherwise it is loaded from the base directory. Null lets the runtime report the
				// failure.
				foreach (Assembly assy in AppDomain.CurrentDomain.GetAssemblies())
				{
					string name = assy.FullName.Substring(0, assy.FullName.IndexOf(','));
					if (name == temp)
						return assy;
				}

				string assemblyName = temp + ".dll";
				string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName);
				return Assembly.LoadFrom(path);
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
			}

			return null;
		}

		private string DiscoverInstanceAssembly(string path, IClassInfo classInfo)
		{
			// The resolver must be registered before LoadFrom and GetTypes, so the add-in's
			// dependencies resolve while its types load.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			try
			{
				Assembly assembly = Assembly.LoadFrom(path);
				// A null classInfo returns the assembly name without checking types. Any failure,
				// or no matching type, gives an empty string.
				if (classInfo == null)
					return assembly.FullName;
				Type[] types = assembly.GetTypes();
				foreach (Type t in types)
				{
					// classInfo.Type is compared with Type.FullName, so it must include the
					// namespace.
					if (t.FullName == classInfo.Type)
					{
						return assembly.FullName;
					}
				}
			}
			catch (Exception ex)
			{
				string msg = ex.Message;
			}
			return String.Empty;
		}

		private byte[] LoadImageFromAssembly(string path, string assemblyName, string rsrcMgr, string resource)
		{
			Image image = null;
			byte[] bytes = null;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				try
				{

					// Load from ApplicationBase, if an assembly is available
					string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
					file = System.IO.Path.Combine(file, assemblyName + ".dll");
					if (!File.Exists(file))
					{
						file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DranoNo");
						file = System.IO.Path.Combine(file, path);
						file = System.IO.Path.Combine(file, assemblyName + ".dll");
					}
					if (!File.Exists(file))
					{
						file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DranoNo");
						file = System.IO.Path.Combine(file, path);
						file = System.IO.Path.Combine(file, assemblyName + ".dll");
					}
					if (System.IO.File.Exists(file))
					{
						Assembly assembly = Assembly.LoadFrom(file);
						if ((assembly != null))
						{
							// The resource base name is assemblyName plus rsrcMgr. For example,
							// "Foo" and "Properties.Resources" give "Foo.Properties.Resources".
							ResourceManager resMgr = new ResourceManager(assemblyName + "." + rsrcMgr, assembly, null);
							if (resMgr != null)
							{
								image = (System.Drawing.Image)resMgr.GetObject(resource);
								if (image != null)
								{
									// The image is re-encoded as BMP whatever format it was stored
									// in.
									image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
								}
							}
						}

						// When the file exists but the resource is missing, the result is an empty
						// array, not null. Null means no file was found.
						bytes = ms.ToArray();
					}
				}
				catch (ArgumentException)
				{ }
				catch (System.IO.FileNotFoundException)
				{ }
			}
			return bytes;
		}

		private static IDictionary<string, System.Drawing.Image> GetImagesHelper(string assemblyName, string assemblyPath, string rsrcMgr)
		{
			IDictionary<string, System.Drawing.Image> result = new Dictionary<string, System.Drawing.Image>();
			AssemblyName name = new AssemblyName(assemblyName);
			name.CodeBase = assemblyPath;
			Assembly assembly = Assembly.Load(name);
			if (assembly != null)
			{
				string[] rsrcs = assembly.GetManifestResourceNames();
				foreach (string rsrc in rsrcs)
				{
					// Only the manifest resource whose name equals rsrcMgr exactly is read, and
					// only its image entries are kept.
					if (rsrc != rsrcMgr)
						continue;

					using (System.IO.Stream stream = assembly.GetManifestResourceStream(rsrc))
					{
						try
						{
							using (IResourceReader rr = new ResourceReader(stream))
							{
								foreach (DictionaryEntry entry in rr)
								{
									if (entry.Value is System.Drawing.Image)
										result.Add(entry.Key.ToString(), (System.Drawing.Image)entry.Value);
								}
							}
						}
						catch (Exception)
						{ }
					}
				}
			}
			return result;

		}

		#endregion

		#region For Addins

		/// <summary>
		/// Only basePath and its direct subdirectories are searched; deeper folders are not.
		/// </summary>
		public static void LoadAddins(string basePath, IList<IAddinInfo> addins, ILogger logger)
		{
			// Load any ".addin" in the root directory.
			LoadAddin(basePath, addins, logger);

			// Load any ".addin" one level down the folder structure
			foreach (string directoryPath in System.IO.Directory.GetDirectories(basePath))
			{
				LoadAddin(directoryPath, addins, logger);
			}
		}

		private static void LoadAddin(string directory, IList<IAddinInfo> addins, ILogger logger)
		{
			string[] addinFiles = Directory.GetFiles(directory, "*.addin");
			// Edition names are lowered once here so each file name can be matched with Contains.
			List<string> editions = new List<string>(Enum.GetNames(typeof(Edition)));
			for (int index=0; index < editions.Count; index++)
				editions[index] = editions[index].ToLower();

			foreach (string addinFile in addinFiles)
			{
				try
				{
					// Try to determin which edition an addin goes with,
					// and if it matches, load it, otherwise skip it
					FileInfo fi = new FileInfo(addinFile);
					// The file name without its extension is compared with the Edition names. For
					// example, "X.addin" gives "x".
					string edition = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);
					edition = edition.ToLower();
					// A file named after an Edition loads only when that edition is active,
					// ignoring case. Files with any other name always load.
					if (editions.Contains(edition) && (string.Compare(edition, ActiveEdition.ToString(), true) != 0))
						continue;

					addin addin = null;
					AddinInfo addinInfo = null;
					XmlReaderSettings settings = new XmlReaderSettings();
					// Validation messages are read and discarded; they never stop deserialization.
					settings.ValidationEventHandler += new ValidationEventHandler(settings_ValidationEventHandler);

					using (XmlReader reader = XmlReader.Create(addinFile, settings))
					{
						addin = new addin();
						XmlSerializer serializer = new XmlSerializer(typeof(addin));
						addin = (addin)serializer.Deserialize(reader);

						addinInfo = new AddinInfo(directory);

						if (addin.docTemplates != null)
						{
							foreach (TemplateEntry entry in addin.docTemplates)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddDocTemplate(template);
							}
						}

						if (addin.viewTemplates != null)
						{
							foreach (TemplateEntry entry in addin.viewTemplates)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddViewTemplate(template);
							}
						}

						if (addin.brixTemplates != null)
						{
							foreach (TemplateEntry entry in addin.brixTemplates)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddBrixTemplate(template);
							}
						}

						if (addin.connectionTemplates != null)
						{
							foreach (TemplateEntry entry in addin.connectionTemplates)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddConnectionTemplate(template);
							}
						}

						if (addin.paletteTemplates != null)
						{
							foreach (TemplateEntry entry in addin.paletteTemplates)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddPaletteTemplate(template);
							}
						}

						if (addin.extensions != null)
						{
							foreach (TemplateEntry entry in addin.extensions)
							{
								ITemplateInfo template = new TemplateInfo(entry);
								addinInfo.AddExtensionTemplate(template);
							}
						}

						if (addin.config != null)
						{
							foreach (RenvoDor.Platform.Serialization.ClassInfo entry in addin.config)
							{
								addinInfo.AddConfigEntry(new ClassInfo(entry.path, entry.assembly, entry.@namespace, entry.@class));
							}
						}
					}

					// An add-in file that declares no templates is dropped.
					if ((addinInfo != null) && addinInfo.HasTemplates)
						addins.Add(addinInfo);
				}
				catch
				{
					// A bad file is logged and skipped, and loading goes on with the next one. The
					// logger may be null.
					if (logger != null)
						logger.LogError("Invalid Addin File", "The addin file " + addinFile + " could not be loaded. Please check its contents for errors.", null);
				}
			}
		}

		private static void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			string msg = e.Message;
		}


		#endregion
	}
}
