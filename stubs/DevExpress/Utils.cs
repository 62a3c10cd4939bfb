// Stand-in for DevExpress DevExpress.Utils, DevExpress.LookAndFeel and DevExpress.Skins (WinForms-based): only the members PELSANIA.RALSAVEL.DMS uses.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class AppearanceObject
    {
        private Color backColor, foreColor;
        private Font font;

        internal event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }

        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }

        public Font Font { get { return font; } set { font = value; OnChanged(); } }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ImageCollectionStreamer
    {
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly Dictionary<int, Image> shown = new Dictionary<int, Image>();

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        internal ImageList ImageList { get { return list; } }

        public ImageList.ImageCollection Images { get { return list.Images; } }

        public Size ImageSize { get { return list.ImageSize; } set { list.ImageSize = value; } }

        /// <summary>
        /// Stored only; this stub never loads images from it, while DevExpress fills the collection
        /// from the serialized stream.
        /// </summary>
        public ImageCollectionStreamer ImageStream { get; set; }

        public void InsertImage(Image image, string name, Type resourceType, int index)
        {
            shown.Clear();
            if (image == null)
            {
                image = new Bitmap(ImageSize.Width, ImageSize.Height);
            }
            if (index >= Images.Count)
            {
                Images.Add(name, image);
                return;
            }
            var keys = Images.Keys.Cast<string>().ToList();
            var images = Enumerable.Range(0, Images.Count).Select(i => Images[i]).ToList();
            keys.Insert(index, name);
            images.Insert(index, image);
            Images.Clear();
            for (int i = 0; i < images.Count; i++)
            {
                Images.Add(keys[i], images[i]);
            }
        }

        internal Image GetImage(int index)
        {
            Image image;
            if (!shown.TryGetValue(index, out image) && index >= 0 && index < Images.Count)
            {
                shown[index] = image = Images[index];
            }
            return image;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                list.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipItemCollection : Collection<ToolTipItem>
    {
    }

    /// <summary>The collections the designer code fills with AddRange.</summary>
    public class RangeCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }

    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Items.Select(i => i.Text).Where(t => !string.IsNullOrEmpty(t)));
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        /// <summary>
        /// Does nothing here; DevExpress switches the default look-and-feel, and with it the
        /// controls that use it, to the named skin.
        /// </summary>
        public void SetSkinStyle(string skinName)
        {
        }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>
        /// Empty in this stub; DevExpress turns on skinned painting of form title bars and borders.
        /// </summary>
        public static void EnableFormSkins()
        {
        }
    }
}

namespace DevExpress.Data.ProcessingModes
{
    internal static class NamespacePlaceholder
    {
    }
}
