using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties
{
    internal class Resources
    {
        private static readonly ResourceManager resourceManager
            = new ResourceManager("PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties.Resources", typeof(Resources).Assembly);

        private static Bitmap GetBitmap([CallerMemberName] string name = null)
        {
            return (Bitmap)resourceManager.GetObject(name);
        }

        internal static Icon MainIcon => (Icon)resourceManager.GetObject("MainIcon");

        internal static Bitmap Action_ChooseSkin_16x16 => GetBitmap();
        internal static Bitmap Action_ChooseSkin_32x32 => GetBitmap();
        internal static Bitmap Action_Delete_16x16 => GetBitmap();
        internal static Bitmap Action_Delete_32x32 => GetBitmap();
        internal static Bitmap Action_Edit_16x16 => GetBitmap();
        internal static Bitmap Action_Edit_32x32 => GetBitmap();
        internal static Bitmap Action_Exit_16x16 => GetBitmap();
        internal static Bitmap Action_Exit_32x32 => GetBitmap();
        internal static Bitmap Action_Next_16x16 => GetBitmap();
        internal static Bitmap Action_Next_32x32 => GetBitmap();
        internal static Bitmap Action_Prev_16x16 => GetBitmap();
        internal static Bitmap Action_Prev_32x32 => GetBitmap();
        internal static Bitmap Action_Print_Preview_16x16 => GetBitmap();
        internal static Bitmap Action_Print_Preview_32x32 => GetBitmap();
        internal static Bitmap anal_exit_16x16 => GetBitmap();
        internal static Bitmap anal_exit_32x32 => GetBitmap();
        internal static Bitmap ico_database_16x16 => GetBitmap();
        internal static Bitmap ico_database_32x32 => GetBitmap();
        internal static Bitmap ico_filtrowanie_16x16 => GetBitmap();
        internal static Bitmap ico_folder_16x16 => GetBitmap();
        internal static Bitmap ico_folder_32x32 => GetBitmap();
        internal static Bitmap ico_folders_16x16 => GetBitmap();
        internal static Bitmap ico_folders_32x32 => GetBitmap();
        internal static Bitmap Operacja_16x16_cofnij_do_podpisanych => GetBitmap();
        internal static Bitmap Operacja_16x16_dodaj_dokument => GetBitmap();
        internal static Bitmap Operacja_16x16_import => GetBitmap();
        internal static Bitmap Operacja_16x16_odswiez_folder => GetBitmap();
        internal static Bitmap Operacja_16x16_odswiez_wszystko => GetBitmap();
        internal static Bitmap Operacja_16x16_odznacz_wszystko => GetBitmap();
        internal static Bitmap Operacja_16x16_podpisz_wyslij => GetBitmap();
        internal static Bitmap Operacja_16x16_podpisz_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_ponownie_weryfikuj => GetBitmap();
        internal static Bitmap Operacja_16x16_trwale_usun_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_usun_podpis => GetBitmap();
        internal static Bitmap Operacja_16x16_usun_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_weryfikuj_wszystkie => GetBitmap();
        internal static Bitmap Operacja_16x16_weryfikuj_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_wyslij_odbierz_upo => GetBitmap();
        internal static Bitmap Operacja_16x16_wyslij_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_zapisz_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_16x16_zaznacz_wszystko => GetBitmap();
        internal static Bitmap Operacja_16x16_zmien_podpis => GetBitmap();
        internal static Bitmap Operacja_32x32_cofnij_do_podpisanych => GetBitmap();
        internal static Bitmap Operacja_32x32_dodaj_dokument => GetBitmap();
        internal static Bitmap Operacja_32x32_import => GetBitmap();
        internal static Bitmap Operacja_32x32_odswiez_folder => GetBitmap();
        internal static Bitmap Operacja_32x32_odswiez_wszystko => GetBitmap();
        internal static Bitmap Operacja_32x32_odznacz_wszystko => GetBitmap();
        internal static Bitmap Operacja_32x32_podpisz_wyslij => GetBitmap();
        internal static Bitmap Operacja_32x32_podpisz_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_ponownie_weryfikuj => GetBitmap();
        internal static Bitmap Operacja_32x32_trwale_usun_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_usun_podpis => GetBitmap();
        internal static Bitmap Operacja_32x32_usun_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_weryfikuj_wszystkie => GetBitmap();
        internal static Bitmap Operacja_32x32_weryfikuj_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_wyslij_odbierz_upo => GetBitmap();
        internal static Bitmap Operacja_32x32_wyslij_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_zapisz_zaznaczone => GetBitmap();
        internal static Bitmap Operacja_32x32_zaznacz_wszystko => GetBitmap();
        internal static Bitmap Operacja_32x32_zmien_podpis => GetBitmap();
        internal static Bitmap OperacjaKontekstowa_16x16_trwale_usun => GetBitmap();
        internal static Bitmap OperacjaKontekstowa_16x16_usun => GetBitmap();
        internal static Bitmap OperacjaKontekstowa_16x16_zapisz => GetBitmap();
        internal static Bitmap podglad_zdarzen_32x32 => GetBitmap();
        internal static Bitmap Recurrence_16x16 => GetBitmap();
        internal static Bitmap Recurrence_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Close_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Close_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Content_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Content_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Exit_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Exit_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Find_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Find_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Help_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Help_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Info_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Info_32x32 => GetBitmap();
        internal static Bitmap Ribbon_New_16x16 => GetBitmap();
        internal static Bitmap Ribbon_New_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Open_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Open_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Save_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Save_32x32 => GetBitmap();
        internal static Bitmap Ribbon_SaveAs_16x16 => GetBitmap();
        internal static Bitmap Ribbon_SaveAs_32x32 => GetBitmap();
        internal static Bitmap Ribbon_Settings_16x16 => GetBitmap();
        internal static Bitmap Ribbon_Settings_32x32 => GetBitmap();
        internal static Bitmap WebService_16x16 => GetBitmap();
        internal static Bitmap WebService_32x32 => GetBitmap();
        internal static Bitmap Wizard_16x16 => GetBitmap();
        internal static Bitmap Wizard_32x32 => GetBitmap();
        internal static Bitmap Xpo_16x16 => GetBitmap();
        internal static Bitmap Xpo_32x32 => GetBitmap();
    }
}
