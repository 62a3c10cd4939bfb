/*
 * Immutable value pairing a program key with a user ID, so equal user IDs under different programs
 * give different keys.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    public struct UserPrimaryKey
    {
        public readonly WFProgramPrimaryKey WFProgramPK;
        public readonly long UserID;
        public UserPrimaryKey(WFProgramPrimaryKey wfProgramPK, long userID)
        {
            this.WFProgramPK = wfProgramPK;
            this.UserID = userID;
        }
    }
}
