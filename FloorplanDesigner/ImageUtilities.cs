using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;

namespace FloorplanDesigner
{
    public static class ImageUtilities
    {

        /// <summary>
        /// Resize the source image to a different size.
        /// </summary>
        /// <param name="inputImage">The image to resize.</param>
        /// <param name="resizeFactor">The factor by which to resize the image.</param>
        public static System.Drawing.Image ResizeImage(Image inputImage, float resizeFactor, float opacityFactor)
        {
            // With no scaling and no fading the caller gets back the very same Image instance, so
            // it must not dispose the result independently of the input.
            if (resizeFactor == 1.0f && opacityFactor == 1.0f)
            {
                return inputImage;
            }
            // The int cast truncates: a 16x16 picture at factor 1.5 becomes 24x24, at 0.7 becomes
            // 11x11. Crop is off and upsize on, so the frame is the exact scaled size.
            return ResizeImage(inputImage, (int)(resizeFactor * inputImage.Width), (int)(resizeFactor * inputImage.Height), false, true, opacityFactor);
        }

        // Resize (enlarge or shrink) a raster image. Result is a bitmap at exactly the specified width and height.
        // "frameWidth" and "frameHeight" determine the physical bounds of the result
        // "cropOk", when false, specifies image shape can change to fit within the specified bounds
        //    - meaning that when false, the specified bounds are max, not fixed
        // "upsizeOk", when false, specifies no expansion and the actual size might be smaller
        //    - meaning that when false, the size of the source image is max, not fixed

        public static System.Drawing.Image ResizeImage(Image inputImage, int frameWidth, int frameHeight, bool cropOk, bool upsizeOk, float opacityFactor)
        {
            // Same shortcut as above: an unchanged size at full opacity returns the input itself,
            // not a copy.
            if (inputImage.Width == frameWidth && inputImage.Height == frameHeight && opacityFactor == 1.0f)
            {
                return inputImage;
            }

            // The frame is 24bpp with no alpha channel, so any transparent area of the source ends
            // up opaque in the result.
            Image outputImage = new System.Drawing.Bitmap(frameWidth, frameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics graphics = Graphics.FromImage(outputImage);
            graphics.CompositingMode = CompositingMode.SourceOver;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = SmoothingMode.HighQuality;

            float widthFactor = (float)frameWidth / (float)inputImage.Width;
            float heightFactor = (float)frameHeight / (float)inputImage.Height;
            float resizeFactor;
            if (cropOk)
            {
                // Cropping fills the whole frame with the larger factor, so one side may spill
                // past the frame and be clipped.
                resizeFactor = Math.Max(widthFactor, heightFactor);
            }
            else
            {
                // Without cropping the smaller factor keeps the whole image inside the frame,
                // leaving bands on one axis.
                resizeFactor = Math.Min(widthFactor, heightFactor);
            }

            if (!upsizeOk)
            {
                // Caps the factor so the source is never enlarged; the drawn image may then be
                // smaller than the frame.
                resizeFactor = Math.Min(resizeFactor, 1.0f);
            }
            int newWidth = (int)(inputImage.Width * resizeFactor);
            int newHeight = (int)(inputImage.Height * resizeFactor);
            // Centres the drawn image in the frame; a leftover of 5 pixels gives an origin of 2 by
            // integer division.
            int originX = (frameWidth - newWidth) / 2;
            int originY = (frameHeight - newHeight) / 2;
            if (opacityFactor == 1.0f)
            {
                graphics.DrawImage(inputImage, originX, originY, newWidth, newHeight);
            }
            else
            {
                // The white backing gives the faded image a white base to blend into, rather than
                // the bitmap's initial fill.
                graphics.FillRectangle(Brushes.White, originX, originY, newWidth, newHeight);
                ColorMatrix colorMatrix = new ColorMatrix();
                // Matrix33 scales the alpha channel, so 0.5 draws every pixel at half its opacity.
                colorMatrix.Matrix33 = opacityFactor;
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                graphics.DrawImage(inputImage, new Rectangle(originX, originY, newWidth, newHeight), 0, 0, inputImage.Width, inputImage.Height, GraphicsUnit.Pixel, imageAttributes);
                imageAttributes.Dispose();
            }
            graphics.Dispose();

            return outputImage;
        }

    }
}
