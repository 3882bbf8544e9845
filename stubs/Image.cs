// Stand-in for the scanner maker's SDK (morpho.mbop.api) and its device: an 8-bit grey image,
// as the scanner would deliver it. Not the maker's code; see README.md.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace morpho.mbop.api
{
    public class Image
    {
        private int m_Width;
        private int m_Height;
        private byte[] m_Pixels;

        internal Image(int i__Width, int i__Height, byte[] i__Pixels)
        {
            m_Width = i__Width;
            m_Height = i__Height;
            m_Pixels = i__Pixels;
        }
        /// <summary>
        /// Reads a BMP or PNG file and keeps the mean of its red, green and blue as the grey value.
        /// </summary>
        internal static Image FromFile(string i__Path)
        {
            using (Bitmap bMap = new Bitmap(i__Path))
            {
                byte[] pixels = new byte[bMap.Width * bMap.Height];
                for (int y = 0; y < bMap.Height; y++)
                    for (int x = 0; x < bMap.Width; x++)
                    {
                        Color c = bMap.GetPixel(x, y);
                        pixels[y * bMap.Width + x] = (byte)((c.R + c.G + c.B) / 3);
                    }
                return new Image(bMap.Width, bMap.Height, pixels);
            }
        }
        /// <summary>
        /// The vertical strip i__Index of i__Count equal strips, left to right.
        /// </summary>
        internal Image Strip(int i__Index, int i__Count)
        {
            int width = m_Width / i__Count;
            byte[] pixels = new byte[width * m_Height];
            for (int y = 0; y < m_Height; y++)
                System.Array.Copy(m_Pixels, y * m_Width + i__Index * width, pixels, y * width, width);
            return new Image(width, m_Height, pixels);
        }
        public Bitmap GetDotNetImage()
        {
            Bitmap bMap = new Bitmap(m_Width, m_Height, PixelFormat.Format24bppRgb);
            BitmapData data = bMap.LockBits(new Rectangle(0, 0, m_Width, m_Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                    row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = m_Pixels[y * m_Width + x];
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
            }
            bMap.UnlockBits(data);
            return bMap;
        }
        /// <summary>
        /// The 8-bit grey values, row by row.
        /// </summary>
        public byte[] GetPixels()
        {
            return (byte[])m_Pixels.Clone();
        }
    }
}
