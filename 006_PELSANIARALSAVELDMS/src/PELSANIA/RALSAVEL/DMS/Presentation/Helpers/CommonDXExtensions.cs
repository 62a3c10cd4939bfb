using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using ImageCollection = DevExpress.Utils.ImageCollection;
using ImageList = System.Windows.Forms.ImageList;
using ViewInfo = DevExpress.XtraBars.Ribbon.ViewInfo;
using RibbonControl = DevExpress.XtraBars.Ribbon.RibbonControl;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    public static class CommonDXExtensions
    {
        /// <summary>
        /// Nazwa zasobu (Embedded - np. "PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png") obrazu logo wyswietlanego w prawym gornym rogu wstazki menu.
        /// </summary>
        public const string LogoEmbeddedResourceImageName = @"PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png";

        #region TestSavePngFromList
        /// <summary>
        /// Rozszerzenie do zapisywania do plikow obrazow z istniejacej ImageList. Nazwa obrazu bedzie uwzgledniona w nazwie zapisywanego pliku png.
        /// </summary>
        /// <param name="imageList">Lista obrazow.</param>
        /// <param name="destinationFolder">Folder docelowy.</param>
        public static void TestSavePngFromList(this ImageList imageList, string destinationFolder)
        {
            foreach (string imageName in imageList.Images.Keys) {
                // The key is used as the file name unchanged, and no extension is added.
                TestSavePng(imageList.Images[imageName], PathHelper.CombineEx(destinationFolder, imageName));
            }
        }

        /// <summary>
        /// Rozszerzenie do zapisywania do plikow obrazow z istniejacej ImageList. Należy wyspecyfikować format nagłówka nazwy pliku składającej się z liczby porzadkowej wybranego obrazu z listy. Wyznaczony na podstawie indeksu format nazwy będzie znajdował się w miejscu {0}.
        /// </summary>
        /// <param name="imageList">Lista obrazow.</param>
        /// <param name="fileNameFormat">Format nazwy plika.</param>
        public static void TestSavePngFromList2(this ImageList imageList, string fileNameFormat)
        {
            for (int i = 0; i < imageList.Images.Count; i++) {
                // The zero-based index fills {0}, e.g. "img{0}.png" gives img0.png, img1.png.
                // Without {0} every image overwrites the same file.
                TestSavePng(imageList.Images[i], string.Format(fileNameFormat, i));
            }
        }

        /// <summary>
        /// Rozszerzenie do zapisywania do plikow obrazow z istniejacej ImageCollection. Nazwa obrazu bedzie uwzgledniona w nazwie zapisywanego pliku png.
        /// </summary>
        /// <param name="imageCollection">Lista obrazow.</param>
        /// <param name="destinationFolder">Folder docelowy.</param>
        public static void TestSavePngFromList(this ImageCollection imageCollection, string destinationFolder)
        {
            foreach (string imageName in imageCollection.Images.Keys) {
                TestSavePng(imageCollection.Images[imageName], PathHelper.CombineEx(destinationFolder, imageName));
            }
        }

        /// <summary>
        /// Rozszerzenie do zapisywania do plikow obrazow z istniejacej ImageCollection. Należy wyspecyfikować format nagłówka nazwy pliku składającej się z liczby porzadkowej wybranego obrazu z listy. Wyznaczony na podstawie indeksu format nazwy będzie znajdował się w miejscu {0}.
        /// </summary>
        /// <param name="imageCollection">Lista obrazow.</param>
        /// <param name="fileNameFormat">Format nazwy plika.</param>
        public static void TestSavePngFromList2(this ImageCollection imageCollection, string fileNameFormat)
        {
            for (int i = 0; i < imageCollection.Images.Count; i++) {
                TestSavePng(imageCollection.Images[i], string.Format(fileNameFormat, i));
            }
        }

        /// <summary>
        /// Metoda zapisuje obraz image do pliku png o podanej nazwie.
        /// </summary>
        /// <param name="image">Obraz.</param>
        /// <param name="fileName">Nazwa pliku.</param>
        private static void TestSavePng(Image image, string fileName)
        {
            // The encoder follows the image's own format, not the extension in fileName.
            image.Save(fileName);
        }
        #endregion TestSavePngFromList

        /// <summary>
        /// Rozszerzenie (wywolania nalezy wykonac w zdarzeniu z przeciazenia CustomDrawCaption RibbonPage) do rysowania z prawej strony wstazki menu zasobu (np. "PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png") obrazu typu png. Obraz ma wysokosc 48 pikseli oraz szerokosc 147 pikseli. Wysokosc obrazu nie moze przekraczac wysokosci belki menu. Obraz jest dosuniety do prawego brzegu belki menu z 15 pikselowym marginesem.
        /// </summary>
        /// <param name="ribbonControl">RibbonControl na ktorym ma byc rysowane logo.</param>
        /// <param name="graphics">Obiekt Graphics.</param>
        /// <param name="embeddedResourceImageName">Nazwa zasobu (Embedded - np. "PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png") obrazu logo wyswietlanego w prawym gornym rogu wstazki menu.</param>
        /// <returns>Czy logo zostalo wydrukowane na wstazce menu.</returns>
        public static bool PaintEmbeddedLogo(this RibbonControl ribbonControl, Graphics graphics, string embeddedResourceImageName)
        {
            bool logoIsPainted = false;
            ViewInfo.RibbonViewInfo ribbonViewInfo = ribbonControl.ViewInfo;
            if (ribbonViewInfo != null) {
                ViewInfo.RibbonPanelViewInfo panelViewInfo = ribbonViewInfo.Panel;
                if (panelViewInfo != null) {
                    ViewInfo.RibbonPageGroupViewInfoCollection pageGroupViewInfoCollection = panelViewInfo.Groups;
                    if (pageGroupViewInfoCollection != null) {
                        Rectangle panelBounds = panelViewInfo.Bounds; // panelBounds.X i panelBounds.Y odnosza sie do panelu z wszystkimi grupami
                        // With no groups the panel's left edge counts as the occupied boundary.
                        int rightMostPixelPositionOfLastPageGroup = pageGroupViewInfoCollection.Count > 0 ? pageGroupViewInfoCollection[pageGroupViewInfoCollection.Count - 1].Bounds.Right : panelBounds.X; // X prawej krawedzi ostatniej grupy menu
                        // The resource is loaded and decoded again on every call, that is on every
                        // paint.
                        using (Image embeddedResourceImage = embeddedResourceImageName.CreateImageFromEmbeddedResourcesFromExecutingAssembly()) {
                            // PNG zapisany w bitmapie 96x96dpi
                            using (Bitmap bitmap = new Bitmap(embeddedResourceImage)) {
                                // At 96 dpi, DrawImage(Image, Point) draws the copy at its pixel
                                // size, e.g. 147x48, not scaled by the file's stored dpi.
                                bitmap.SetResolution(96, 96); //x, y (dpi)
                                // A logo taller than the panel is not drawn, and false is
                                // returned.
                                if (panelBounds.Height >= bitmap.Height) {
                                    // Vertical centring with integer division, e.g. panel 100,
                                    // logo 48 gives a margin of 26.
                                    int yMarginInPixels = (panelBounds.Height - bitmap.Height) / 2;
                                    int xPixelPositionAdjustmentTooRightMostGroupPages = bitmap.Width + 15 /* 15 (px) margines z prawej strony menu pozostawionej do wykorzystania przez logo i napisy */;
                                    // 15 px are kept free right of the logo, e.g. width 900, logo
                                    // 147: X = 900 - 162 = 738.
                                    panelBounds.X = panelBounds.Width - xPixelPositionAdjustmentTooRightMostGroupPages;
                                    // The logo is skipped when its left edge would fall before the
                                    // right edge of the last group.
                                    if (panelBounds.X >= rightMostPixelPositionOfLastPageGroup) {
                                        panelBounds.Y = panelBounds.Y + yMarginInPixels;
                                        graphics.DrawImage(bitmap, panelBounds.Location);
                                        logoIsPainted = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return logoIsPainted;
        }

        /// <summary>
        /// Rozszerzenie do tworzenia obrazu z zasobu (typu Embedded).
        /// </summary>
        /// <param name="embeddedResourceImageName">Nazwa zasobu (Embedded - np. "PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png").</param>
        /// <returns>Obraz.</returns>
        public static Image CreateImageFromEmbeddedResourcesFromExecutingAssembly(this string embeddedResourceImageName)
        {
            // The resource must be embedded in the assembly holding this code, not in the
            // caller's.
            return embeddedResourceImageName.CreateImageFromEmbeddedResources(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Rozszerzenie do tworzenia obrazu z zasobu (typu Embedded).
        /// </summary>
        /// <param name="embeddedResourceImageName">Nazwa zasobu (Embedded - np. "PELSANIA.RALSAVEL.DMS.Presentation.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png").</param>
        /// <param name="assembly">Assembly w którym są te zasoby (Embedded).</param>
        /// <returns>Obraz.</returns>
        public static Image CreateImageFromEmbeddedResources(this string embeddedResourceImageName, Assembly assembly)
        {
            // The name must match the manifest name exactly. An unknown name gives a null stream,
            // which Image.FromStream does not accept.
            using (Stream imageStream = assembly.GetManifestResourceStream(embeddedResourceImageName))
            {
                using (Image streamImage = Image.FromStream(imageStream))
                {
                    // An image from FromStream needs its stream kept open. The Bitmap copy
                    // survives both usings, and the caller owns it.
                    Image image = new Bitmap(streamImage);
                    return image;
                }
            }
        }

        /// <summary>
        /// Rozszerzenie do 'zmiany' stylu fontu.
        /// </summary>
        /// <param name="oldFont">Stary font.</param>
        /// <param name="newFontStyle">Styl nowego (pewnie jakiegoś zmienionego) fontu.</param>
        /// <returns>Czcionka.</returns>
        public static Font SetFontStyle(this Font oldFont, FontStyle newFontStyle)
        {
            // The result may be oldFont itself. Disposing one then disposes the other.
            Font newFont = (oldFont.Style != newFontStyle ? new Font(oldFont, newFontStyle) : oldFont);
            return newFont;
        }

        /// <summary>
        /// Wykonuje kopię Items (ze względu na metodę view.GetRow) z filtrą danych (grid view).
        /// </summary>
        /// <typeparam name="TRowBoundItemDataType">Typ danych reprezentowanych przez wiersz.</typeparam>
        /// <param name="view">Widok siatki.</param>
        /// <returns>Lista elementów widocznych po filtrowaniu.</returns>
        public static List<TRowBoundItemDataType> GetFilteredData<TRowBoundItemDataType>(this DevExpress.XtraGrid.Views.Base.ColumnView view)
        {
            List<TRowBoundItemDataType> filteredDataTypedItemList = new List<TRowBoundItemDataType>();
            // DataRowCount and GetRow follow the current filter and sort. The list is a snapshot
            // of visible data rows in display order. The cast throws on a row of another type.
            for (int i = 0; i < view.DataRowCount; i++)
            {
                filteredDataTypedItemList.Add((TRowBoundItemDataType)view.GetRow(i));
            }
            return filteredDataTypedItemList;
        }

    }
}
