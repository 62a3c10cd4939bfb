/*
 * Immutable user record: key, login, name and active flag are fixed at construction, and two
 * display strings are built from them.
 */
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.PermissionsDependencies.BO.Common
{
  public class BaseUser
  {
    private readonly UserPrimaryKey primaryKey;
    private readonly string login;
    private readonly string name;
    private readonly bool active;

    public UserPrimaryKey PrimaryKey
    {
      get
      {
        return primaryKey;
      }
    }

    public string Login
    {
      get
      {
        return login;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public string DisplayName
    {
      get
      {
        // Login and name joined with " / ", via the project's Strings helper.
        return Strings.Join(" / ", new string[] { Login, Name });
      }
    }

    public string DisplayNameWithWFProgramName
    {
      get
      {
        // Extends DisplayName with " - " and the WF program name from the primary key; ToString
        // returns this form.
        return Strings.Join(" - ", new string[] { DisplayName, PrimaryKey.WFProgramPK.WFProgramName });
      }
    }

    public bool Active
    {
      get
      {
        return active;
      }
    }

    public BaseUser(UserPrimaryKey primaryKey, string login, string name, bool active)
    {
      this.primaryKey = primaryKey;
      this.login = login;
      this.name = name;
      this.active = active;
    }

    public override string ToString()
    {
      return DisplayNameWithWFProgramName;
    }
  }
}
