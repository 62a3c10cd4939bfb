namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	using DevExpress.Utils;
	using DevExpress.XtraBars.Ribbon;
	using DevExpress.XtraBars.Ribbon.ViewInfo;

	/// <summary>
	/// Zbiór metod rozszerzeńialnych do bibliotek DevExpress.
	/// </summary>
	public static class CommonDXExtensions
	{
		/// <summary>
		/// Test: zapisanie obrazków z list do katalogu.
		/// </summary>
		/// <param name="imageList">Lista z wykazem obrazków.</param>
		/// <param name="destinationFolder">Katalog docelowy.</param>
		public static void TestSavePngFromList(this ImageList imageList, string destinationFolder)
		{
			foreach (string key in imageList.Images.Keys)
			{
				// The key becomes the file name. Image.Save picks the format from the image, not
				// from the extension.
				TestSavePng(imageList.Images[key], Path.Combine(destinationFolder, key));
			}
		}

		/// <summary>
		/// Test: zapisanie obrazków z list do katalogu.
		/// </summary>
		/// <param name="imageList">Lista z wykazem obrazków.</param>
		/// <param name="fileNameFormat">Format indeksowanej nazwy pliku.</param>
		public static void TestSavePngFromList2(this ImageList imageList, string fileNameFormat)
		{
			for (int i = 0; i < imageList.Images.Count; i++)
			{
				// The index fills {0}. For example, "img{0}.png" gives img0.png, img1.png, and so
				// on.
				TestSavePng(imageList.Images[i], string.Format(fileNameFormat, i));
			}
		}

		/// <summary>
		/// Test: zapisanie obrazków z list do katalogu.
		/// </summary>
		/// <param name="imageCollection">Lista z wykazem obrazków.</param>
		/// <param name="destinationFolder">Katalog docelowy.</param>
		public static void TestSavePngFromList(this ImageCollection imageCollection, string destinationFolder)
		{
			foreach (string key in imageCollection.Images.Keys)
			{
				TestSavePng(imageCollection.Images[key], Path.Combine(destinationFolder, key));
			}
		}

		/// <summary>
		/// Test: zapisanie obrazków z list do katalogu.
		/// </summary>
		/// <param name="imageCollection">Lista z wykazem obrazków.</param>
		/// <param name="fileNameFormat">Format indeksowanej nazwy pliku.</param>
		public static void TestSavePngFromList2(this ImageCollection imageCollection, string fileNameFormat)
		{
			for (int i = 0; i < imageCollection.Images.Count; i++)
			{
				TestSavePng(imageCollection.Images[i], string.Format(fileNameFormat, i));
			}
		}

		private static void TestSavePng(Image image, string fileName)
		{
			image.Save(fileName);
		}

		/// <summary>
		/// The one-argument overload of CreateImageFromEmbeddedResources resolves this name against
		/// the entry assembly.
		/// </summary>
		public const string LogoEmbeddedResourceImageName = "PELSANIA.RALSAVEL.DMS.App.Resources.Images.Embedded.Logo_RALSAVEL_147x48.png";

		/// <summary>
		/// Ręczne osadzenie logo.
		/// </summary>
		/// <param name="ribbonControl">Kontrolka zawierająca MDI Children.</param>
		/// <param name="graphics"><see cref="Graphics"/> zdarzenia <c>ribbonControl_ButtonPaint</c>.</param>
		/// <param name="embeddedResourceImageName">Pełna nazwa obrazka Embedded Resources.</param>
		/// <returns>Powodzenie operacji.</returns>
		public static bool PaintEmbeddedLogo(this RibbonControl ribbonControl, Graphics graphics, string embeddedResourceImageName)
		{
			bool result = false;
			RibbonViewInfo viewInfo = ribbonControl.ViewInfo;
			if (viewInfo != null)
			{
				RibbonPanelViewInfo panelViewInfo = viewInfo.Panel;
				if (panelViewInfo != null)
				{
					RibbonPageGroupViewInfoCollection groups = panelViewInfo.Groups;
					if (groups != null)
					{
						Rectangle panelBounds = panelViewInfo.Bounds;
						// This is the right edge of the last page group, or the panel's left edge
						// when there are no groups. The logo is drawn only if it starts at or
						// beyond this point, so it never covers a group.
						int checkRight = (groups.Count > 0) ? groups[groups.Count - 1].Bounds.Right : panelBounds.X;
						using (Image logo = CreateImageFromEmbeddedResources(embeddedResourceImageName))
						{
							using (Bitmap logoBitmap = new Bitmap(logo))
							{
								// Forcing 96 DPI makes DrawImage at a point draw the bitmap at its
								// pixel size, whatever resolution the file stores.
								logoBitmap.SetResolution(96, 96);
								if (panelBounds.Height >= logoBitmap.Height)
								{
									// This centres the logo vertically. For example, a panel 100
									// high and a logo 48 high give an offset of 26.
									int diff = (panelBounds.Height - logoBitmap.Height) / 2;
									int margin = logoBitmap.Width + 15;
									// X is the panel width minus the logo width minus 15. For
									// example, a width of 800 and a logo 100 wide give X = 685.
									panelBounds.X = panelBounds.Width - margin;
									if (panelBounds.X >= checkRight)
									{
										panelBounds.Y += diff;
										graphics.DrawImage(logoBitmap, panelBounds.Location);
										result = true;
									}
								}
							}
						}
					}
				}
			}

			// The result is false when any view info is missing, the logo is taller than the
			// panel, or there is no room to the right of the groups.
			return result;
		}

		/// <summary>
		/// Konwersja z Embedded Resources do <see cref="Image"/>.
		/// </summary>
		/// <param name="embeddedResourceImageName">Pełna nazwa obrazka Embedded Resources.</param>
		/// <returns><see cref="Image" /> na podstawie binarnej zawartości obrazka.</returns>
		/// <exception cref="ArgumentNullException">Przypadek braku Embedded Resource o podanej nazwie.</exception>
		public static Image CreateImageFromEmbeddedResources(this string embeddedResourceImageName)
		{
			// The lookup uses the entry assembly, not the assembly that holds this class.
			return CreateImageFromEmbeddedResources(embeddedResourceImageName, Assembly.GetEntryAssembly());
		}

		/// <summary>
		/// Konwersja z Embedded Resources do <see cref="Image"/>.
		/// </summary>
		/// <param name="embeddedResourceImageName">Pełna nazwa obrazka Embedded Resources.</param>
		/// <param name="assembly">Zasób, do którego należy obrazek Embedded Resources.</param>
		/// <returns><see cref="Image" /> na podstawie binarnej zawartości obrazka.</returns>
		/// <exception cref="ArgumentNullException">Przypadek braku Embedded Resource o podanej nazwie.</exception>
		public static Image CreateImageFromEmbeddedResources(this string embeddedResourceImageName, Assembly assembly)
		{
			// An unknown name yields a null stream, and Image.FromStream then throws
			// ArgumentNullException.
			using (Stream stream = assembly.GetManifestResourceStream(embeddedResourceImageName))
			using (Image image = Image.FromStream(stream))
			{
				// An image from FromStream needs its stream open for its whole lifetime. Copying
				// into a new Bitmap lets both the stream and the first image be disposed here.
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// Zmiana stylu odwzorowania czcionki.
		/// </summary>
		/// <param name="oldFont">Stara czcionka.</param>
		/// <param name="newFontStyle">Nowy styl czcionki.</param>
		/// <returns>Nowa czcionka.</returns>
		public static Font SetFontStyle(this Font oldFont, FontStyle newFontStyle)
		{
			// When the style already matches, the same instance comes back. Disposing the result
			// then also disposes oldFont.
			Font newFont = (oldFont.Style != newFontStyle) ? new Font(oldFont, newFontStyle) : oldFont;
			return newFont;
		}
	}
}
