/*
 * Lists service start modes with explicit values 0 to 3, each tagged with a display description.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// Typ uruchamiania usługi
    /// </summary>
    public enum EnumServiceStartType
    {
        [EnumDescription("Automatyczny")]
        Auto = 0,
        [EnumDescription("Ręczny")]
        Demand = 1,
        [EnumDescription("Wyłączony")]
        Disabled = 2,
        [EnumDescription("Automatyczny (opóźnione uruchomienie)")]
        DelayedAuto = 3
    }
}
