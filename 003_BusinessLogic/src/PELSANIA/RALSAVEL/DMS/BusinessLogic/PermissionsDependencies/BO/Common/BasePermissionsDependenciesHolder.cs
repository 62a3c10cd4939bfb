/*
 * Keeps a context clone plus two lookup caches, users by key and firms by ID, each created on
 * first access through its virtual property. This base version starts both caches empty; the
 * data-access subclass overrides the properties to load them from the database. GetNewInstance
 * chooses the base class in no-server/no-database mode and the data-access class otherwise. The
 * nullable-key getters return null when the key is null or not in the cache.
 */
using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.DataAccess;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common
{
  public class BasePermissionsDependenciesHolder : IPermissionsDependenciesHolder
  {
    /// <summary>
    /// Marked so that field-based serialization skips the context clone.
    /// </summary>
    [NonSerialized]
    private RestrictedContext restrictedContextInstanceClone;

    /// <summary>
    /// Protected so that overriding properties can fill these same fields; null means not yet
    /// built.
    /// </summary>
    protected Dictionary<UserPrimaryKey, BaseUser> usersByUserPrimaryKey;
    protected Dictionary<decimal, BaseFirm> firmsByFirmID;

    public RestrictedContext RestrictedContextInstanceClone
    {
      get
      {
        return restrictedContextInstanceClone;
      }
      private set
      {
        restrictedContextInstanceClone = value;
      }
    }

    public BasePermissionsDependenciesHolder(RestrictedContext restrictedContextInstanceClone)
    {
      // The cast to object makes this a reference null check, bypassing any == operator defined on
      // RestrictedContext.
      if((object)restrictedContextInstanceClone == null)
      {
        throw new ArgumentNullException("Argument restrictedContextInstanceClone jest wymagany.");
      }

      RestrictedContextInstanceClone = restrictedContextInstanceClone;
    }

    public virtual Dictionary<UserPrimaryKey, BaseUser> UsersByUserPrimaryKey
    {
      get
      {
        // In the base class nothing fills this dictionary, so lookups find only entries a caller
        // has added through the returned instance.
        if(usersByUserPrimaryKey == null)
        {
          usersByUserPrimaryKey = new Dictionary<UserPrimaryKey, BaseUser>();
        }
        return usersByUserPrimaryKey;
      }
    }

    public BaseUser GetUserByUserPrimaryKey(UserPrimaryKey? userPrimaryKey)
    {
      BaseUser result = null;

      if(userPrimaryKey.HasValue)
      {
        // Goes through the virtual property, so in the data-access subclass the first lookup
        // triggers the database load.
        UsersByUserPrimaryKey.TryGetValue(userPrimaryKey.Value, out result);
      }

      return result;
    }

    public virtual Dictionary<decimal, BaseFirm> FirmsByFirmID
    {
      get
      {
        if(firmsByFirmID == null)
        {
          firmsByFirmID = new Dictionary<decimal, BaseFirm>();
        }
        return firmsByFirmID;
      }
    }

    public BaseFirm GetFirmByFirmID(decimal? firmID)
    {
      BaseFirm result = null;

      if(firmID.HasValue)
      {
        FirmsByFirmID.TryGetValue(firmID.Value, out result);
      }

      return result;
    }

    public static BasePermissionsDependenciesHolder GetNewInstance(RestrictedContext restrictedContextInstanceClone)
    {
      // Example: a context with IsNoServerNoDatabaseMode true gets empty in-memory caches; with
      // false, the caches are filled from stored procedures on first use.
      return restrictedContextInstanceClone.IsNoServerNoDatabaseMode
        ? new BasePermissionsDependenciesHolder(restrictedContextInstanceClone)
        : new DataAccessPermissionsDependenciesHolder(restrictedContextInstanceClone);
    }
  }
}
