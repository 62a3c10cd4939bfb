/*
 * WF program identifiers numbered 1 to 9, each carrying a display text through EnumDescription,
 * which can be used for showing names.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public enum EnumWFProgram
    {
		[EnumDescription("WF-FaKir")]
		FaKir = 1,
		[EnumDescription("WF-KaPeR")]
		KaPeR = 2,
		[EnumDescription("WF-Mag")]
		Mag = 3,
		[EnumDescription("WF-bEST")]
		bEST = 4,
		[EnumDescription("WF-GANG")]
		GANG = 5,
		[EnumDescription("WF-Analizy")]
		Analizy = 6,
		[EnumDescription("WF-Mag Mobile 2 Konsola zarządzająca")]
		MagMobile2 = 7,
		[EnumDescription("WF-CRM")]
		CRM = 8,
		[EnumDescription("WF-Fakturka")]
		Fakturka = 9,
    }
}
