namespace PELSANIA.RALSAVEL.DMS.Presentation.Properties {
    /// <summary>
    ///   Klasa zasobów wymagająca wpisywania, na przykład do wyszukiwania zlokalizowanych ciągów itd.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana przez klasę StronglyTypedResourceBuilder
    // przy użyciu narzędzia, takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć składową, edytuj plik ResX, a następnie ponownie uruchom ResGen
    // z opcją /str lub ponownie utwórz projekt programu VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Narzędzie do wyszukiwania zinicjowanych przez klasy wyszukiwania zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture wątku bieżącego, przy użyciu
        ///   tego przeszukiwania zasobu.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap About_16x16 {
            get {
                object obj = ResourceManager.GetObject("About_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Add_11x11 {
            get {
                object obj = ResourceManager.GetObject("Action_Add_11x11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_ChooseSkin_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_ChooseSkin_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_ChooseSkin_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_ChooseSkin_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Delete_11x11 {
            get {
                object obj = ResourceManager.GetObject("Action_Delete_11x11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Delete_12x12 {
            get {
                object obj = ResourceManager.GetObject("Action_Delete_12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Delete_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_Delete_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Delete_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_Delete_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Edit_12x12 {
            get {
                object obj = ResourceManager.GetObject("Action_Edit_12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Edit_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_Edit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Edit_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_Edit_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Excel_16x16_png {
            get {
                object obj = ResourceManager.GetObject("Action_Excel_16x16_png", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Exit_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_Exit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Exit_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_Exit_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Next_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_Next_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Next_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_Next_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Prev_16x16 {
            get {
                object obj = ResourceManager.GetObject("Action_Prev_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Action_Prev_32x32 {
            get {
                object obj = ResourceManager.GetObject("Action_Prev_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Advanced_Grid_Editing_16x16 {
            get {
                object obj = ResourceManager.GetObject("Advanced_Grid_Editing_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon anal_exit {
            get {
                object obj = ResourceManager.GetObject("anal_exit", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap anal_exit_16x16 {
            get {
                object obj = ResourceManager.GetObject("anal_exit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap anal_exit_32x32 {
            get {
                object obj = ResourceManager.GetObject("anal_exit_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Animation_Progress_Blue_31x31 {
            get {
                object obj = ResourceManager.GetObject("Animation_Progress_Blue_31x31", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Animation_Progress_Blue_32x32 {
            get {
                object obj = ResourceManager.GetObject("Animation_Progress_Blue_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap banner_center_473x6 {
            get {
                object obj = ResourceManager.GetObject("banner_center_473x6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Folder_16x16 {
            get {
                object obj = ResourceManager.GetObject("Folder_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_baza_danych_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_baza_danych_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_database_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_database_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_database_32x32 {
            get {
                object obj = ResourceManager.GetObject("ico_database_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_drzewo_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_drzewo_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_folder_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_folder_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_folder_32x32 {
            get {
                object obj = ResourceManager.GetObject("ico_folder_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_folders_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_folders_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_folders_32x32 {
            get {
                object obj = ResourceManager.GetObject("ico_folders_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_katalog_otwarty_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_katalog_otwarty_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ico_katalog_zamkniety_16x16 {
            get {
                object obj = ResourceManager.GetObject("ico_katalog_zamkniety_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon MainIcon {
            get {
                object obj = ResourceManager.GetObject("MainIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_cofnij_do_podpisanych {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_cofnij_do_podpisanych", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_import {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_odswiez_folder {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_odswiez_folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_odswiez_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_odswiez_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_odznacz_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_odznacz_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_podpisz_wyslij {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_podpisz_wyslij", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_podpisz_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_podpisz_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_ponownie_weryfikuj {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_ponownie_weryfikuj", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_trwale_usun_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_trwale_usun_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_usun_podpis {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_usun_podpis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_usun_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_usun_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_weryfikuj_wszystkie {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_weryfikuj_wszystkie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_weryfikuj_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_weryfikuj_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_wyslij_odbierz_upo {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_wyslij_odbierz_upo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_wyslij_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_wyslij_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_zapisz_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_zapisz_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_zaznacz_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_zaznacz_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_16x16_zmien_podpis {
            get {
                object obj = ResourceManager.GetObject("Operacja_16x16_zmien_podpis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_cofnij_do_podpisanych {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_cofnij_do_podpisanych", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_import {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_odswiez_folder {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_odswiez_folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_odswiez_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_odswiez_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_odznacz_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_odznacz_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_podpisz_wyslij {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_podpisz_wyslij", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_podpisz_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_podpisz_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_ponownie_weryfikuj {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_ponownie_weryfikuj", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_trwale_usun_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_trwale_usun_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_usun_podpis {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_usun_podpis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_usun_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_usun_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_weryfikuj_wszystkie {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_weryfikuj_wszystkie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_weryfikuj_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_weryfikuj_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_wyslij_odbierz_upo {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_wyslij_odbierz_upo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_wyslij_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_wyslij_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_zapisz_zaznaczone {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_zapisz_zaznaczone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_zaznacz_wszystko {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_zaznacz_wszystko", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Operacja_32x32_zmien_podpis {
            get {
                object obj = ResourceManager.GetObject("Operacja_32x32_zmien_podpis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Question_16x16 {
            get {
                object obj = ResourceManager.GetObject("Question_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Recurrence_16x16 {
            get {
                object obj = ResourceManager.GetObject("Recurrence_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Recurrence_32x32 {
            get {
                object obj = ResourceManager.GetObject("Recurrence_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Recurrence_Control_16x16 {
            get {
                object obj = ResourceManager.GetObject("Recurrence_Control_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_AlignCenter_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_AlignCenter_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_AlignLeft_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_AlignLeft_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_AlignRight_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_AlignRight_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_ApplicationIcon {
            get {
                object obj = ResourceManager.GetObject("Ribbon_ApplicationIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Bold_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Bold_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Close_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Close_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Close_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Close_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Content_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Content_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Content_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Content_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Exit_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Exit_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Exit_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Exit_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Find_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Find_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Find_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Find_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Help_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Help_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Help_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Help_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon Ribbon_Info {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Info", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Info_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Info_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Info_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Info_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Italic_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Italic_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_New_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_New_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_New_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_New_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Open_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Open_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Open_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Open_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Save_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Save_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Save_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Save_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_SaveAs_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_SaveAs_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_SaveAs_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_SaveAs_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Settings_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Settings_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Settings_32x32 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Settings_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Ribbon_Underline_16x16 {
            get {
                object obj = ResourceManager.GetObject("Ribbon_Underline_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon Settings {
            get {
                object obj = ResourceManager.GetObject("Settings", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SpellChecker_16x16 {
            get {
                object obj = ResourceManager.GetObject("SpellChecker_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Success_16x16 {
            get {
                object obj = ResourceManager.GetObject("Success_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Validation_16x16 {
            get {
                object obj = ResourceManager.GetObject("Validation_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Validation_Error_16x16 {
            get {
                object obj = ResourceManager.GetObject("Validation_Error_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_baner_553 {
            get {
                object obj = ResourceManager.GetObject("ralsavel_baner_553", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_baner_600_left_125x58 {
            get {
                object obj = ResourceManager.GetObject("ralsavel_baner_600_left_125x58", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_baner_600_right_445x58 {
            get {
                object obj = ResourceManager.GetObject("ralsavel_baner_600_right_445x58", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_bg_1600 {
            get {
                object obj = ResourceManager.GetObject("ralsavel_bg_1600", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_logo_e_Deklaracje {
            get {
                object obj = ResourceManager.GetObject("ralsavel_logo_e_Deklaracje", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ralsavel_splash_e_Deklaracje_outline_grey {
            get {
                object obj = ResourceManager.GetObject("ralsavel_splash_e_Deklaracje_outline_grey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap WebService_16x16 {
            get {
                object obj = ResourceManager.GetObject("WebService_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap WebService_32x32 {
            get {
                object obj = ResourceManager.GetObject("WebService_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wizard_16x16 {
            get {
                object obj = ResourceManager.GetObject("Wizard_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Wizard_32x32 {
            get {
                object obj = ResourceManager.GetObject("Wizard_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Xpo_16x16 {
            get {
                object obj = ResourceManager.GetObject("Xpo_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Xpo_32x32 {
            get {
                object obj = ResourceManager.GetObject("Xpo_32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
