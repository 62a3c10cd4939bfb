/*
 * Builds fixed lists of named images for individual UI controls. Each static method creates a new
 * array of ImageCollectionItem records, pairing an image from the Resources class with its
 * resource name and a position number. The position numbers start at 0, have no gaps and match
 * each entry's place in its array, so a caller can load the items into an indexed image list and
 * refer to an image by number. The 16x16 and 32x32 lists for the ribbon and the nav bar are kept
 * in step, so one index picks the same picture at either size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common
{
    using PELSANIA.RALSAVEL.DMS.Presentation.Core.Properties;

    /// <summary>
    /// Record of one image entry. All four properties have private setters and are set only by the
    /// constructors, so an item does not change after it is created. Nothing checks the values: a
    /// null image, an empty name or a negative index is stored as given.
    /// </summary>
    public class ImageCollectionItem
    {
        /// <summary>
        /// Holds the reference that was passed to the constructor, which in every list below is the
        /// value of a Resources property.
        /// </summary>
        public Image Image { get; private set; }
        /// <summary>
        /// In every list below this is the exact name of the Resources property the image was read
        /// from, so an item can be matched back to its resource by name.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// The type the image belongs to. The shorter constructor fills in typeof(Resources), and
        /// that constructor is the one every list in this class uses.
        /// </summary>
        public Type ResourceType { get; private set; }
        /// <summary>
        /// The position the image is meant to take in its collection. It is written by hand and not
        /// computed from the array position, so inserting an entry in the middle of a list means
        /// renumbering every entry after it to keep index and position aligned.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Full constructor for an image that belongs to a type other than Resources. It stores the
        /// four arguments unchanged.
        /// </summary>
        public ImageCollectionItem(
            Image image, 
            string name, 
            Type resourceType, 
            int index)
        {
            this.Image = image;
            this.Name = name;
            this.ResourceType = resourceType;
            this.Index = index;
        }

        /// <summary>
        /// Chains to the full constructor with typeof(Resources) as the resource type. Every
        /// factory method below goes through this overload.
        /// </summary>
        public ImageCollectionItem(
            Image image, 
            string name, 
            int index) : this(image, name, typeof(Resources), index)
        {
        }

        /// <summary>
        /// Single-entry list holding the 16x16 folder image at index 0. Each call builds a new
        /// array, so changing one returned array does not affect later calls.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionForTreeListFoldersOrKinds()
        {
            var rv = new[]
            {
                new ImageCollectionItem(Resources.ico_folder_16x16,	            "ico_folder_16x16",                     0)
            };

            return rv;
        }

        /// <summary>
        /// Three 16x16 images at indices 0 to 2. Here Action_Edit_16x16 sits at 0, while in the
        /// ribbon lists the edit image is at 2, so an index only means something within the list it
        /// came from.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionForDockManager()
        {
            var rv = new[]
            {
                new ImageCollectionItem(Resources.Action_Edit_16x16,	        "Action_Edit_16x16",                    0),
                new ImageCollectionItem(Resources.Recurrence_16x16,	            "Recurrence_16x16",                     1),
                new ImageCollectionItem(Resources.ico_filtrowanie_16x16,	    "ico_filtrowanie_16x16",                2)
            };

            return rv;
        }

        /// <summary>
        /// Large nav bar images: the 32x32 folder at 0 and the 32x32 wizard at 1.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionNavBarLarge()
        {
            var rv = new[]
            {
                new ImageCollectionItem(Resources.ico_folder_32x32,	            "ico_folder_32x32",                     0),
                new ImageCollectionItem(Resources.Wizard_32x32,	                "Wizard_32x32",                         1)
            };

            return rv;
        }

        /// <summary>
        /// 16x16 counterpart of GetImageCollectionNavBarLarge in the same order, folder at 0 and
        /// wizard at 1, so a nav bar item keeps one index for both sizes.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionNavBarSmall()
        {
            var rv = new[]
            {
                new ImageCollectionItem(Resources.ico_folder_16x16,	            "ico_folder_16x16",                     0),
                new ImageCollectionItem(Resources.Wizard_16x16,	                "Wizard_16x16",                         1)
            };

            return rv;
        }
        
        /// <summary>
        /// Small ribbon list of 45 entries with indices 0 to 44. The Action_ images fill 0 to 6,
        /// Recurrence is at 7, the Ribbon_ images fill 8 to 18, single icons fill 19 to 25 and the
        /// Operacja_16x16_ series fills 26 to 44. Up to index 44 it matches
        /// GetImageCollectionRibbonFullLarge entry for entry; for example, index 16 is Ribbon_Save
        /// in both sizes.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionRibbonFullSmall()
        {
            var rv = new ImageCollectionItem[]
            {
                new ImageCollectionItem(Resources.Action_ChooseSkin_16x16,	        "Action_ChooseSkin_16x16",              0),
                new ImageCollectionItem(Resources.Action_Delete_16x16,	            "Action_Delete_16x16",                  1),
                new ImageCollectionItem(Resources.Action_Edit_16x16,	            "Action_Edit_16x16",                    2),
                new ImageCollectionItem(Resources.Action_Exit_16x16,	            "Action_Exit_16x16",                    3),
                new ImageCollectionItem(Resources.Action_Next_16x16,	            "Action_Next_16x16",                    4),
                new ImageCollectionItem(Resources.Action_Prev_16x16,	            "Action_Prev_16x16",                    5),
                new ImageCollectionItem(Resources.Action_Print_Preview_16x16,	    "Action_Print_Preview_16x16",           6),
                new ImageCollectionItem(Resources.Recurrence_16x16,	                "Recurrence_16x16",                     7),
                new ImageCollectionItem(Resources.Ribbon_Close_16x16,	            "Ribbon_Close_16x16",                   8),
                new ImageCollectionItem(Resources.Ribbon_Content_16x16,	            "Ribbon_Content_16x16",                 9),
                new ImageCollectionItem(Resources.Ribbon_Exit_16x16,	            "Ribbon_Exit_16x16",                    10),
                new ImageCollectionItem(Resources.Ribbon_Find_16x16,	            "Ribbon_Find_16x16",                    11),
                new ImageCollectionItem(Resources.Ribbon_Help_16x16,	            "Ribbon_Help_16x16",                    12),
                new ImageCollectionItem(Resources.Ribbon_Info_16x16,	            "Ribbon_Info_16x16",                    13),
                new ImageCollectionItem(Resources.Ribbon_New_16x16,	                "Ribbon_New_16x16",                     14),
                new ImageCollectionItem(Resources.Ribbon_Open_16x16,	            "Ribbon_Open_16x16",                    15),
                new ImageCollectionItem(Resources.Ribbon_Save_16x16,	            "Ribbon_Save_16x16",                    16),
                new ImageCollectionItem(Resources.Ribbon_SaveAs_16x16,	            "Ribbon_SaveAs_16x16",                  17),
                new ImageCollectionItem(Resources.Ribbon_Settings_16x16,	        "Ribbon_Settings_16x16",                18),
                new ImageCollectionItem(Resources.anal_exit_16x16,	                "anal_exit_16x16",                      19),
                new ImageCollectionItem(Resources.Wizard_16x16,	                    "Wizard_16x16",                         20),
                new ImageCollectionItem(Resources.Xpo_16x16,	                    "Xpo_16x16",                            21),
                new ImageCollectionItem(Resources.WebService_16x16,	                "WebService_16x16",                     22),
                new ImageCollectionItem(Resources.ico_folder_16x16,	                "ico_folder_16x16",                     23),
                new ImageCollectionItem(Resources.ico_folders_16x16,	            "ico_folders_16x16",                    24),
                new ImageCollectionItem(Resources.ico_database_16x16,	            "ico_database_16x16",                   25),
                new ImageCollectionItem(Resources.Operacja_16x16_odswiez_wszystko,	"Operacja_16x16_odswiez_wszystko", 	    26),
                new ImageCollectionItem(Resources.Operacja_16x16_odswiez_folder,	"Operacja_16x16_odswiez_folder", 	    27), 
                new ImageCollectionItem(Resources.Operacja_16x16_zaznacz_wszystko,	"Operacja_16x16_zaznacz_wszystko", 	    28),
                new ImageCollectionItem(Resources.Operacja_16x16_odznacz_wszystko,	"Operacja_16x16_odznacz_wszystko", 	    29),
                new ImageCollectionItem(Resources.Operacja_16x16_trwale_usun_zaznaczone,	"Operacja_16x16_trwale_usun_zaznaczone", 	30),
                new ImageCollectionItem(Resources.Operacja_16x16_usun_zaznaczone,	"Operacja_16x16_usun_zaznaczone", 	    31),
                new ImageCollectionItem(Resources.Operacja_16x16_zapisz_zaznaczone,	"Operacja_16x16_zapisz_zaznaczone", 	32),
                new ImageCollectionItem(Resources.Operacja_16x16_import,	"Operacja_16x16_import", 	33),
                new ImageCollectionItem(Resources.Operacja_16x16_weryfikuj_zaznaczone,	"Operacja_16x16_weryfikuj_zaznaczone", 	34),
                new ImageCollectionItem(Resources.Operacja_16x16_weryfikuj_wszystkie,	"Operacja_16x16_weryfikuj_wszystkie", 	35),
                new ImageCollectionItem(Resources.Operacja_16x16_ponownie_weryfikuj,	"Operacja_16x16_ponownie_weryfikuj", 	36),
				new ImageCollectionItem(Resources.Operacja_16x16_podpisz_zaznaczone,	"Operacja_16x16_podpisz_zaznaczone", 	37),
                new ImageCollectionItem(Resources.Operacja_16x16_podpisz_wyslij,	"Operacja_16x16_podpisz_wyslij", 	38),
                new ImageCollectionItem(Resources.Operacja_16x16_usun_podpis,	    "Operacja_16x16_usun_podpis", 	        39),
                new ImageCollectionItem(Resources.Operacja_16x16_zmien_podpis,	    "Operacja_16x16_zmien_podpis", 	        40), 
                new ImageCollectionItem(Resources.Operacja_16x16_wyslij_zaznaczone,	"Operacja_16x16_wyslij_zaznaczone", 	41), 
                new ImageCollectionItem(Resources.Operacja_16x16_wyslij_odbierz_upo,	"Operacja_16x16_wyslij_odbierz_upo", 	42), 
                new ImageCollectionItem(Resources.Operacja_16x16_cofnij_do_podpisanych,"Operacja_16x16_cofnij_do_podpisanych",43), 
                new ImageCollectionItem(Resources.Operacja_16x16_dodaj_dokument,	"Operacja_16x16_dodaj_dokument",    44),
            };

            // The length is fixed by the initializer above. A new entry needs the next free index,
            // 45. To keep the two ribbon lists aligned, it also needs a matching entry in the
            // large list.
            return rv;
        }

        /// <summary>
        /// Large ribbon list of 46 entries with indices 0 to 45. Indices 0 to 44 hold the 32x32
        /// versions of the small list's images in the same order. Index 45, podglad_zdarzen_32x32,
        /// has no 16x16 counterpart, so index 45 finds a large image but is out of range in the
        /// small list.
        /// </summary>
        public static IEnumerable<ImageCollectionItem> GetImageCollectionRibbonFullLarge()
        {
            var rv = new ImageCollectionItem[]
            {
                new ImageCollectionItem(Resources.Action_ChooseSkin_32x32,	        "Action_ChooseSkin_32x32",              0),
                new ImageCollectionItem(Resources.Action_Delete_32x32,	            "Action_Delete_32x32",                  1),
                new ImageCollectionItem(Resources.Action_Edit_32x32,	            "Action_Edit_32x32",                    2),
                new ImageCollectionItem(Resources.Action_Exit_32x32,	            "Action_Exit_32x32",                    3),
                new ImageCollectionItem(Resources.Action_Next_32x32,	            "Action_Next_32x32",                    4),
                new ImageCollectionItem(Resources.Action_Prev_32x32,	            "Action_Prev_32x32",                    5),
                new ImageCollectionItem(Resources.Action_Print_Preview_32x32,	    "Action_Print_Preview_32x32",           6),
                new ImageCollectionItem(Resources.Recurrence_32x32,	                "Recurrence_32x32",                     7),
                new ImageCollectionItem(Resources.Ribbon_Close_32x32,	            "Ribbon_Close_32x32",                   8),
                new ImageCollectionItem(Resources.Ribbon_Content_32x32,	            "Ribbon_Content_32x32",                 9),
                new ImageCollectionItem(Resources.Ribbon_Exit_32x32,	            "Ribbon_Exit_32x32",                    10),
                new ImageCollectionItem(Resources.Ribbon_Find_32x32,	            "Ribbon_Find_32x32",                    11),
                new ImageCollectionItem(Resources.Ribbon_Help_32x32,	            "Ribbon_Help_32x32",                    12),
                new ImageCollectionItem(Resources.Ribbon_Info_32x32,	            "Ribbon_Info_32x32",                    13),
                new ImageCollectionItem(Resources.Ribbon_New_32x32,	                "Ribbon_New_32x32",                     14),
                new ImageCollectionItem(Resources.Ribbon_Open_32x32,	            "Ribbon_Open_32x32",                    15),
                new ImageCollectionItem(Resources.Ribbon_Save_32x32,	            "Ribbon_Save_32x32",                    16),
                new ImageCollectionItem(Resources.Ribbon_SaveAs_32x32,	            "Ribbon_SaveAs_32x32",                  17),
                new ImageCollectionItem(Resources.Ribbon_Settings_32x32,	        "Ribbon_Settings_32x32",                18),
                new ImageCollectionItem(Resources.anal_exit_32x32,	                "anal_exit_32x32",                      19),
                new ImageCollectionItem(Resources.Wizard_32x32,	                    "Wizard_32x32",                         20),
                new ImageCollectionItem(Resources.Xpo_32x32,	                    "Xpo_32x32",                            21),
                new ImageCollectionItem(Resources.WebService_32x32,	                "WebService_32x32",                     22),
                new ImageCollectionItem(Resources.ico_folder_32x32,	                "ico_folder_32x32",                     23),
                new ImageCollectionItem(Resources.ico_folders_32x32,	            "ico_folders_32x32",                    24),
                new ImageCollectionItem(Resources.ico_database_32x32,	            "ico_database_32x32",                   25),
                new ImageCollectionItem(Resources.Operacja_32x32_odswiez_wszystko,	"Operacja_32x32_odswiez_wszystko", 	    26),
                new ImageCollectionItem(Resources.Operacja_32x32_odswiez_folder,	"Operacja_32x32_odswiez_folder", 	    27), 
                new ImageCollectionItem(Resources.Operacja_32x32_zaznacz_wszystko,	"Operacja_32x32_zaznacz_wszystko", 	    28),
                new ImageCollectionItem(Resources.Operacja_32x32_odznacz_wszystko,	"Operacja_32x32_odznacz_wszystko", 	    29),
                new ImageCollectionItem(Resources.Operacja_32x32_trwale_usun_zaznaczone,"Operacja_32x32_trwale_usun_zaznaczone", 	30),
                new ImageCollectionItem(Resources.Operacja_32x32_usun_zaznaczone,	"Operacja_32x32_usun_zaznaczone", 	    31),
                new ImageCollectionItem(Resources.Operacja_32x32_zapisz_zaznaczone,	"Operacja_32x32_zapisz_zaznaczone", 	32),
                new ImageCollectionItem(Resources.Operacja_32x32_import,	"Operacja_32x32_import", 	33),
                new ImageCollectionItem(Resources.Operacja_32x32_weryfikuj_zaznaczone,	"Operacja_32x32_weryfikuj_zaznaczone", 	34),
                new ImageCollectionItem(Resources.Operacja_32x32_weryfikuj_wszystkie,	"Operacja_32x32_weryfikuj_wszystkie", 	35),
                new ImageCollectionItem(Resources.Operacja_32x32_ponownie_weryfikuj,	"Operacja_32x32_ponownie_weryfikuj", 	36),
				new ImageCollectionItem(Resources.Operacja_32x32_podpisz_zaznaczone,	"Operacja_32x32_podpisz_zaznaczone",    37),
                new ImageCollectionItem(Resources.Operacja_32x32_podpisz_wyslij,	"Operacja_32x32_podpisz_wyslij", 	    38),
                new ImageCollectionItem(Resources.Operacja_32x32_usun_podpis,	    "Operacja_32x32_usun_podpis", 	        39),
                new ImageCollectionItem(Resources.Operacja_32x32_zmien_podpis,	    "Operacja_32x32_zmien_podpis", 	        40), 
                new ImageCollectionItem(Resources.Operacja_32x32_wyslij_zaznaczone,	"Operacja_32x32_wyslij_zaznaczone", 	41), 
                new ImageCollectionItem(Resources.Operacja_32x32_wyslij_odbierz_upo,"Operacja_32x32_wyslij_odbierz_upo", 	42), 
                new ImageCollectionItem(Resources.Operacja_32x32_cofnij_do_podpisanych,"Operacja_32x32_cofnij_do_podpisanych",43), 
                new ImageCollectionItem(Resources.Operacja_32x32_dodaj_dokument,    "Operacja_32x32_dodaj_dokument",        44),
                new ImageCollectionItem(Resources.podglad_zdarzen_32x32,            "podglad_zdarzen_32x32",                45),
            };

            // Each call builds new ImageCollectionItem objects in a new array.
            return rv;
        }

    }
}
