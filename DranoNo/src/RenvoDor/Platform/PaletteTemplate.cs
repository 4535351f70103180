/*
 * Holds a palette's entries and the contexts it applies to, and turns them into a concrete
 * palette. Each entry is a Guid flagged as an instance, meaning one exact brix, or not, meaning
 * any brix listing that Guid among its template ids. Templates are created empty or loaded from a
 * serialized definition. BuildPalette filters the manager's brix against the entries.
 */
using System;
using System.Collections.Generic;

using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Platform
{
	public class PaletteTemplate : IPaletteTemplate
	{
		#region Constructors and Destructors

		public PaletteTemplate(DranoNo.Platform.IBrixManager mgr, string name)
		{
			Manager = mgr;
			Name = name;
			Id = Guid.NewGuid();
			Entries = new List<PaletteEntryInfo>();
			Contexts = new List<string>();
		}

		public PaletteTemplate(DranoNo.Platform.IBrixManager mgr, string name, Guid id)
		{
			Manager = mgr;
			Name = name;
			Id = id;
			Entries = new List<PaletteEntryInfo>();
			Contexts = new List<string>();
		}

		public PaletteTemplate(DranoNo.Platform.IBrixManager mgr, PaletteDef definition)
		{
			if (definition == null)
				throw new InvalidOperationException();

			Manager = mgr;
			Name = definition.name;
			// new Guid(string) throws on a malformed or null id, as does the entry constructor
			// below.
			Id = new Guid(definition.id);
			Contexts = new List<string>();
			if (definition.context != null && definition.context.Length > 0)
				Contexts.AddRange(definition.context);
			Entries = new List<PaletteEntryInfo>();
			if (definition.entry != null)
			{
				foreach (Serialization.PaletteEntry entry in definition.entry)
				{
					Entries.Add(new PaletteEntryInfo(entry));
				}
			}
		}

		#endregion

		#region Object Overrides

		public override string ToString()
		{
			return Name;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		#endregion

		#region Methods

		public bool SupportsContext(string context)
		{
			// No contexts means every context, null included, is supported.
			if (Contexts == null || Contexts.Count == 0)
				return true;

			return Contexts.Contains(context);
		}

		#endregion

		#region IPaletteTemplate Members

		public string Name
		{
			get;
			set;
		}

		public Guid Id
		{
			get;
			protected set;
		}

		public List<string> Contexts
		{
			get;
			protected set;
		}

		protected List<PaletteEntryInfo> Entries
		{
			get;
			set;
		}

		protected DranoNo.Platform.IBrixManager Manager
		{
			get;
			set;
		}

		public IList<PaletteEntryInfo> SupportedTypes
		{
			get
			{
				// A read-only view over the live list, so later AddEntry calls show through it.
				return Entries.AsReadOnly();
			}
		}

		public void AddEntry(Guid entry, bool instance)
		{
			// Duplicates are found by Id alone, so re-adding an Id with a different Instance flag
			// is ignored.
			if (Entries.Find((pei) => pei.Id == entry) == null)
				Entries.Add(new PaletteEntryInfo(entry, instance));
		}

		public IPalette BuildPalette(Guid refDocId, bool showUserBrix)
		{
			Palette pal = new Palette(this);
			foreach (IBrixTemplate brix in Manager.Brix) {
				bool include = false;
				// Brix of any other template type are never included.
				if ((brix.TemplateType == TemplateType.Standard) ||
					((brix.TemplateType == TemplateType.User) && showUserBrix))
				{
					foreach(PaletteEntryInfo item in Entries)
					{
						// For example, a non-instance entry X matches a brix whose TemplateIds
						// contain X only if that brix also supports refDocId.
						if ((item.Instance && (brix.Id == item.Id)) ||
							((!item.Instance) && brix.TemplateIds.Contains(item.Id) && brix.SupportsDocument(refDocId)))
						{
							include = true;
							break;
						}
					}
					if (include)
						pal.AddEntry(brix, true);
				}
			}
			return pal;
		}

		#endregion
	}

	/// <summary>
	/// One palette entry: either one exact brix Id or a template Id matched by many brix.
	/// </summary>
	public class PaletteEntryInfo
	{
		public Guid Id { get; set; }
		public bool Instance { get; set; }

		public PaletteEntryInfo(Guid id, bool instance)
		{
			Id = id;
			Instance = instance;
		}

		public PaletteEntryInfo(Serialization.PaletteEntry entry)
		{
			Id = new Guid(entry.id);
			Instance = entry.instance;
		}
	}
}
