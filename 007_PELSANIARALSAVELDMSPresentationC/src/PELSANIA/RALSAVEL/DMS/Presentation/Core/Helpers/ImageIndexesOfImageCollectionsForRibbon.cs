/*
 * Positions of images in the ribbon image collections, so each value must match the index of its
 * image.
 */
namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers
{
    public enum ImageIndexesOfImageCollectionsForRibbon
    {
        Empty_Common = -1, 
        Recurrence = 6, 
        Info = 12, 
        WebSerice = 21, 

        Folders = 23, 
        Database, 

        Operacja_32x32_odswiez_wszystko = 25, 
        Operacja_32x32_odswiez_folder, 
        Operacja_32x32_zaznacz_wszystko, 
        Operacja_32x32_odznacz_wszystko,

        /// <summary>
        /// The explicit 29 equals the 25 to 28 run before it plus one; each later member counts on
        /// by one, ending with Operacja_32x32_cofnij_do_podpisanych at 42, so inserting a member
        /// shifts every later index.
        /// </summary>
        Operacja_32x32_trwale_usun_zaznaczone = 29, 
        Operacja_32x32_usun_zaznaczone, 

        Operacja_32x32_zapisz_zaznaczone, 
        Operacja_32x32_import, 

        Operacja_32x32_weryfikuj_zaznaczone, 
        Operacja_32x32_weryfikuj_wszystkie, 
        Operacja_32x32_ponownie_weryfikuj, 

        Operacja_32x32_podpisz_zaznaczone, 
        Operacja_32x32_podpisz_wyslij, 
        Operacja_32x32_usun_podpis, 
        Operacja_32x32_zmien_podpis,

        Operacja_32x32_wyslij_zaznaczone, 
        Operacja_32x32_wyslij_odbierz_upo, 

        Operacja_32x32_cofnij_do_podpisanych, 
    }
}
