using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class ImageHelper
    {
        public static Image CreateImageFromBinaryData(byte[] binaryDataImage)
        {
            //data Parameter is your binary Image Index is where to start reading it from it should be 0 to read all the data
            Image returnValue = null;
            // Errors are caught below, including a null array or bytes that are not an image; they
            // are logged and null is returned.
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                try
                {
                    int index = 0;
                    //gets all the Binary Data that represents the Image                
                    stream.Write(binaryDataImage, index, binaryDataImage.Length - index);
                    // Image.FromStream needs its stream while the image is in use; copying the
                    // frame into a new Bitmap lets the result outlive the disposed stream.
                    returnValue = GetFirstFrameImage(System.Drawing.Image.FromStream(stream));

                }
                catch (Exception ex) //there has been a problem somewhere                
                {
                    Log.WriteError(ex);
                }
            }
            return returnValue;
        }

        public static Image GetFirstFrameImage(Image image)
        {
            Image returnValue = image;
            if (image != null && image.FrameDimensionsList != null && image.FrameDimensionsList.Length > 0)
            {
                FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
                int frameCount = image.GetFrameCount(dimension);
                if (frameCount >= 1)
                {
                    // Only the first frame of the first dimension is kept, so an animated image
                    // becomes a still one.
                    image.SelectActiveFrame(dimension, 0);
                    returnValue = new Bitmap(image);
                    // The input image is disposed once it has been copied, so callers must use
                    // only the returned image.
                    image.Dispose();
                }
            }
            return returnValue;
        }
    }
}
