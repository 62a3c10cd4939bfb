/*
 * Wraps the two stored procedures that return users and firms, each run on the context's SQL
 * connection and returned as a DataTable.
 */
using System.Data;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.DataAccess
{
  public static class PermissionsDependencyDbHelper
  {
    /// <summary>
    /// Runs once, before the first call into this class, so AssemblyResolver is initialised before
    /// any query helper is used.
    /// </summary>
    static PermissionsDependencyDbHelper()
    {
      AssemblyResolver.Init();
    }

    public static DataTable GetUsersDataTable(RestrictedContext restrictedContextInstance)
    {
      return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzUzytkownikow]");
    }

    public static DataTable GetFirmsDataTable(RestrictedContext restrictedContextInstance)
    {
      return MsSqlHelper.GetDataTableOnContextSqlConnection(restrictedContextInstance, "[dbo].[ZD_sp_PobierzFirmy]");
    }
  }
}
