/*
 * Replaces the empty base caches with ones loaded from the users and firms stored-procedure
 * results the first time each property is read. The built dictionary is then kept for the life of
 * the instance, so later reads return the same data without querying again.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.DataAccess;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.DataAccess
{
  public class DataAccessPermissionsDependenciesHolder : BasePermissionsDependenciesHolder
  {
    public DataAccessPermissionsDependenciesHolder(RestrictedContext restrictedContextInstanceClone)
      : base(restrictedContextInstanceClone)
    {
    }

    public override Dictionary<UserPrimaryKey, BaseUser> UsersByUserPrimaryKey
    {
      get
      {
        if(usersByUserPrimaryKey == null)
        {
          System.Data.DataTable dataTable = PermissionsDependencyDbHelper.GetUsersDataTable(RestrictedContextInstanceClone);
          // ToDictionary throws if two rows map to the same primary key. The field is assigned
          // only after it succeeds, so a failed load leaves it null and the next read queries
          // again.
          usersByUserPrimaryKey = dataTable.AsEnumerable().Select(dataRow => new DataAccessUser(dataRow)).ToDictionary(user => user.PrimaryKey, user => (BaseUser)user);
        }
        return usersByUserPrimaryKey;
      }
    }

    public override Dictionary<decimal, BaseFirm> FirmsByFirmID
    {
      get
      {
        if(firmsByFirmID == null)
        {
          System.Data.DataTable dataTable = PermissionsDependencyDbHelper.GetFirmsDataTable(RestrictedContextInstanceClone);
          // Keyed by each firm's Value; as with users, a duplicate key throws and leaves the cache
          // unset.
          firmsByFirmID = dataTable.AsEnumerable().Select(dataRow => new DataAccessFirm(dataRow)).ToDictionary(firm => firm.Value, firm => (BaseFirm)firm);
        }
        return firmsByFirmID;
      }
    }
  }
}
