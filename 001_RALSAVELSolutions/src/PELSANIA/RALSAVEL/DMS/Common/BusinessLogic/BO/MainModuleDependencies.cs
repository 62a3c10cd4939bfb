/*
 * Declares short-backed enums naming operating systems and RALSAVEL programs, with each member
 * carrying an EnumDescription attribute that holds its display text.
 */
using System.Diagnostics.Eventing.Reader;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO
{
    #region ENUMERATORS

    public enum EnumWFProgramOperatingSystem : short
    {
        [EnumDescription("Windows")]
        Windows,
        [EnumDescription("DOS")]
        DOS,
        /// <summary>
        /// This alias takes the value of Windows, which is 0, so both names stand for one number,
        /// and both carry the same description text.
        /// </summary>
        [EnumDescription("Windows")]
        MicrosoftWindows = Windows,
        /// <summary>
        /// Value 2 is set explicitly. DOS already holds 1 by implicit numbering after Windows at 0,
        /// so 2 is the next free value.
        /// </summary>
        [EnumDescription("Windows 64-bit")]
        MicrosoftWindows64 = 2
    }

    public enum EnumWFProgram : short
    {
        /// <summary>
        /// Members start at 1, so default(EnumWFProgram), which is 0, matches no named program.
        /// </summary>
        [EnumDescription("RALSAVEL Fakir")]
        FaKir = 1,
        [EnumDescription("RALSAVEL Kaper")]
        KaPeR = 2,
        [EnumDescription("RALSAVEL Mag")]
        Mag = 3,
        [EnumDescription("RALSAVEL Best")]
        bEST = 4,
        [EnumDescription("RALSAVEL Gang")]
        GANG = 5,
        [EnumDescription("RALSAVEL Analizy")]
        Analizy = 6,
        [EnumDescription("RALSAVEL Mag Mobile 2 Konsola zarządzająca")]
        MagMobile2 = 7,
        [EnumDescription("RALSAVEL Crm")]
        CRM = 8,
        [EnumDescription("RALSAVEL Fakturka")]
        Fakturka = 9,
        [EnumDescription("RALSAVEL Rewizor")]
        Rewizor = 10,
        [EnumDescription("RALSAVEL DistMaster")]
        DistMaster = 11
    }

    #endregion
}
