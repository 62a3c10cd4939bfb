/*
 * Turns one row of the users stored-procedure result into a BaseUser. The column names are
 * constants in a nested class.
 */
using System.Data;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.DataAccess
{
  public class DataAccessUser : BaseUser
  {
    private static class FieldNames
    {
      public const string NUMER_WIERSZA = "NUMER_WIERSZA";
      public const string ID_PROGRAMU_WF = "ID_PROGRAMU_WF";
      public const string ID_UZYTKOWNIKA = "ID_UZYTKOWNIKA";
      public const string IDENTYFIKATOR = "IDENTYFIKATOR";
      public const string NAZWA = "NAZWA";
      public const string AKTYWNY = "AKTYWNY";
    }

    /// <summary>
    /// The WF program comes from a short column mapped to EnumWFProgram, and the operating system
    /// is always Windows. The decimal user ID is cast to long, which drops any fraction and throws
    /// OverflowException when out of long's range.
    /// </summary>
    public DataAccessUser(DataRow dataRow)
      : base(
        new UserPrimaryKey(new WFProgramPrimaryKey(
          MsSqlHelper.GetStructAsEnumValue<short, EnumWFProgram>(dataRow[FieldNames.ID_PROGRAMU_WF]),
          EnumWFProgramOperatingSystem.Windows),
          (long)MsSqlHelper.GetStructValue<decimal>(dataRow[FieldNames.ID_UZYTKOWNIKA])),
        login: MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.IDENTYFIKATOR]),
        name: MsSqlHelper.GetClassValue<string>(dataRow[FieldNames.NAZWA]),
        active: MsSqlHelper.GetStructValue<bool>(dataRow[FieldNames.AKTYWNY]))
    {
    }
  }
}
