/*
 * Serves lookups of display names, binary data kinds and their images for the current context. The
 * context and the views factory are passed to the constructor; the context is required and the
 * factory may be null. The dictionaries are built lazily on first access. They are marked
 * NonSerialized, like the context and factory, so a deserialized copy rebuilds them from scratch.
 * The dictionary properties are virtual, so a derived holder can supply other contents.
 * GetNewInstance uses this base class only in no-server, no-database mode and otherwise returns
 * the data-access holder.
 */
using System.Collections.Generic;
using System.Linq;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries
{
	[System.Serializable]
	public class BaseDictionariesHolder : IDictionariesHolder
	{
		[System.NonSerialized]
		private RestrictedContext restrictedContextInstanceClone;
		public RestrictedContext RestrictedContextInstanceClone { get { return this.restrictedContextInstanceClone; } private set { restrictedContextInstanceClone = value; } }

		[System.NonSerialized]
		private IViewsFactory viewsFactoryInstance;
		protected IViewsFactory ViewsFactoryInstance { get { return this.viewsFactoryInstance; } private set { viewsFactoryInstance = value; } }

		public BaseDictionariesHolder(RestrictedContext restrictedContextInstanceClone, IViewsFactory viewsFactoryInstance)
		{
			if (restrictedContextInstanceClone == null)
			{
				throw new System.ArgumentNullException("Argument restrictedContextInstanceClone jest wymagany.");
			}
			this.RestrictedContextInstanceClone = restrictedContextInstanceClone;
			this.ViewsFactoryInstance = viewsFactoryInstance;
		}

		[System.NonSerialized]
		protected Dictionary<string, string> contextObjectKindNamesByTableName;
		/// <summary>
		/// Keys are compared case-insensitively. This class adds no entries itself, so here every
		/// lookup falls back to the table name.
		/// </summary>
		public virtual Dictionary<string, string> ContextObjectKindNamesByTableName { get { if (this.contextObjectKindNamesByTableName == null) { this.contextObjectKindNamesByTableName = new Dictionary<string, string>(System.StringComparer.InvariantCultureIgnoreCase); } return this.contextObjectKindNamesByTableName; } }
		public string GetContextObjectKindNameByTableName(string tableName)
		{
			string result = null;

			// A null or empty name, or one without an entry, is returned as given, so callers
			// always get something displayable.
			if (!string.IsNullOrEmpty(tableName) && this.ContextObjectKindNamesByTableName.TryGetValue(tableName, out result))
			{

			}
			else
			{
				result = tableName;
			}

			return result;
		}

		[System.NonSerialized]
		protected Dictionary<EnumBinaryDataKind, BaseBinaryDataKind> binaryDataKindsByBinaryDataKindID;
		public virtual Dictionary<EnumBinaryDataKind, BaseBinaryDataKind> BinaryDataKindsByBinaryDataKindID
		{
			get
			{
				if (this.binaryDataKindsByBinaryDataKindID == null)
				{
					var list = typeof(EnumBinaryDataKind).EnumTypeToList<EnumBinaryDataKind>();
					// Each enum entry becomes a BaseBinaryDataKind, with the list value as its
					// name. When that value is null, the constructor uses the enum description
					// instead.
					this.binaryDataKindsByBinaryDataKindID = list.ToDictionary(kvp => kvp.Key, kvp => new BaseBinaryDataKind(kvp.Key, kvp.Value));
				}

				return this.binaryDataKindsByBinaryDataKindID;
			}
		}
		public System.Nullable<EnumBinaryDataKind> GetBinaryDataKindIDByFileExtension(string fileExtension)
		{
			System.Nullable<EnumBinaryDataKind> result;
			result = null;

			if (!string.IsNullOrEmpty(fileExtension))
			{
				// The match includes the leading dot and ignores case, so ".XML" matches ".xml"
				// but "xml" does not. If several kinds share an extension, ordering by ID picks
				// the lowest one.
				var binaryDataKind = this.BinaryDataKindsByBinaryDataKindID
					.Where(kvp => fileExtension.Equals(kvp.Value.Extension, System.StringComparison.InvariantCultureIgnoreCase))
					.Select(kvp => kvp.Value)
					.OrderBy(value => value.BinaryDataKindID)
					.FirstOrDefault()
				;

				if (binaryDataKind != null)
				{
					result = binaryDataKind.BinaryDataKindID;
				}
			}

			return result;
		}
		public BaseBinaryDataKind GetBinaryDataKindByBinaryDataKindID(System.Nullable<EnumBinaryDataKind> binaryDataKindID)
		{
			BaseBinaryDataKind result = null;

			// A null ID or an ID missing from the dictionary yields null.
			if (binaryDataKindID.HasValue && this.BinaryDataKindsByBinaryDataKindID.TryGetValue(binaryDataKindID.Value, out result))
			{

			}

			return result;
		}
		public string GetBinaryDataKindsFileDialogFilter()
		{
			// The per-kind filters are sorted as strings and joined with "|" into one combined
			// dialog filter string.
			string result = Strings.Join("|", this.BinaryDataKindsByBinaryDataKindID.Select(kvp => kvp.Value.GetFileDialogFilter()).OrderBy(x => x));
			return result;
		}

		public System.Drawing.Image GetImageByBinaryDataKindID(System.Nullable<EnumBinaryDataKind> binaryDataKindID)
		{
			System.Drawing.Image result = null;

			if (this.ViewsFactoryInstance != null)
			{
				var imagesByBinaryDataKindID = this.ViewsFactoryInstance.ImagesByBinaryDataKindID;

				if (imagesByBinaryDataKindID != null)
				{
					// Key 0 serves two purposes: a null ID looks up key 0, and an ID without an
					// image falls back to key 0. If key 0 is also absent, or there is no factory
					// or image map, the result is null.
					int key = binaryDataKindID.HasValue ? (int)binaryDataKindID.Value : 0;

					if (imagesByBinaryDataKindID.ContainsKey(key))
					{
						result = imagesByBinaryDataKindID[key];
					}
					else if (imagesByBinaryDataKindID.ContainsKey(0))
					{
						result = imagesByBinaryDataKindID[0];
					}
				}
			}

			return result;
		}

		public static BaseDictionariesHolder GetNewInstance(RestrictedContext restrictedContextInstanceClone, IViewsFactory viewsFactoryInstance)
		{
			// The choice depends on IsNoServerNoDatabaseMode. In that mode only the base holder is
			// built; otherwise the data-access holder receives the same two arguments.
			var result = restrictedContextInstanceClone.IsNoServerNoDatabaseMode
				? new BaseDictionariesHolder(restrictedContextInstanceClone, viewsFactoryInstance)
				: new PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Dictionaries.DataAccessDictionariesHolder(restrictedContextInstanceClone, viewsFactoryInstance)
			;
			return result;
		}
	}
}
