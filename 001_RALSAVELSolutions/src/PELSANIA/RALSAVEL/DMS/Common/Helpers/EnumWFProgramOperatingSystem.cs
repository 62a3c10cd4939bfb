/*
 * Operating systems for a WF program, Windows 0 and DOS 1, with display descriptions.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
	public enum EnumWFProgramOperatingSystem
	{
		[EnumDescription("Windows")]
		Windows = 0,
		[EnumDescription("DOS")]
		DOS = 1
	}
}
