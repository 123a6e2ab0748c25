/*
 * Makes a same-size copy of an image at a given opacity, by redrawing it through a color matrix
 * whose alpha scale is the opacity factor.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace WorkBook
{
    public class Drawing
    {
        public static System.Drawing.Image SetImgOpacity(System.Drawing.Image imgPic, float imgOpac)
        {
            Bitmap bmpPic = new Bitmap(imgPic.Width, imgPic.Height);
            using (Graphics gfxPic = Graphics.FromImage(bmpPic))
            using (ImageAttributes ia = new ImageAttributes())
            {
                ColorMatrix cmxPic = new ColorMatrix();
                // Matrix33 multiplies each pixel's alpha. 0.5 halves it, 1 keeps it, and 0 makes
                // the copy fully transparent.
                cmxPic.Matrix33 = imgOpac;

                ia.SetColorMatrix(cmxPic, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                gfxPic.DrawImage(imgPic, new Rectangle(0, 0, bmpPic.Width, bmpPic.Height), 0, 0, imgPic.Width, imgPic.Height, GraphicsUnit.Pixel, ia);
            }

            return bmpPic;
        }
    }
}
