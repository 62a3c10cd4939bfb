/*
 * Maps named images to their positions in two image collections, one for the dock manager and one
 * for the ribbon, so callers pick an image by name rather than by a raw index.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
    public enum ImageIndexesOfImageCollectionForDockManager
    {
        /// <summary>
        /// -1 lies below every valid zero-based position in a collection.
        /// </summary>
        Empty_Common = -1, 
        ProgressViewDockPanelImageIndex = 0,
        Database =  1, 
        Folders =  2, 
    }

    public enum ImageIndexesOfImageCollectionsForRibbon
    {
        Empty_Common = -1,
        /// <summary>
        /// Ribbon values do not follow declaration order: Folders and Database (39, 40) are
        /// declared before 21 to 37, so no value can be inferred from its neighbours.
        /// </summary>
        Recurrence = 6,
        Info = 12,
        WebSerice = 20,
        Folders = 39,
        Database = 40,
        Operacja_32x32_odswiez_wszystko = 21,
        Operacja_32x32_odswiez_folder = 22,
        Operacja_32x32_zaznacz_wszystko = 23,
        Operacja_32x32_odznacz_wszystko = 24,
        Operacja_32x32_usun_zaznaczone = 25,
        Operacja_32x32_zapisz_zaznaczone = 26,
        Operacja_32x32_import = 27,
        Operacja_32x32_weryfikuj_zaznaczone = 28,
        Operacja_32x32_weryfikuj_wszystkie = 29,
        Operacja_32x32_ponownie_weryfikuj = 30,
        Operacja_32x32_podpisz_zaznaczone = 31,
        Operacja_32x32_podpisz_wyslij = 32,
        Operacja_32x32_usun_podpis = 33,
        Operacja_32x32_zmien_podpis = 34,
        Operacja_32x32_wyslij_zaznaczone = 35,
        Operacja_32x32_wyslij_odbierz_upo = 36,
        Operacja_32x32_cofnij_do_podpisanych = 37,
    }
}
