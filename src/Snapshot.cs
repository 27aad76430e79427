/*
 * Wraps the model's "Snapshot" calls, passing the size and quality properties and the render
 * methods straight through to the model. RenderToImage parses the string render, a "width/height/"
 * header followed by hex pixel rows, into a 24-bit bitmap, filling it row by row with the text's
 * rows taken last first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace JallaLin
{
    //Snapshot class for the render window
    class Snapshot
    {
        /// <summary>
        /// Every member forwards here with "Snapshot" as the first argument.
        /// </summary>
        private readonly Model model;
        //sets model
        public Snapshot(Model owner) { model = owner; }
        //snapshot size
        public Size Size
        {
            get { return model.CallSize("Snapshot", "Dimensions"); }
            set { model.Call("Snapshot", "Dimensions", value); }
        }
        //snapshot quality
        public int Quality
        {
            get { return model.CallInt("Snapshot", "Quality"); }
            // The model receives quality as a double.
            set { model.Call("Snapshot", "Quality", (double)value); }
        }
        //renders to clipboard
        public bool RenderToClipBoard() { return model.CallBool("Snapshot", "RenderToClipboard"); }
        //renders to file
        public bool RenderToFile() { return model.CallBool("Snapshot", "RenderToFile"); }
        //renders to path
        public bool RenderToPath(string path) { return model.CallBool("Snapshot", "RenderToPath", path); }
        //converts render to string
        public string RenderToString() { return model.CallStr("Snapshot", "RenderToString"); }
        //render to image
        public Bitmap RenderToImage()
        {
            //get image
            string img = RenderToString();
            int i1 = img.IndexOf('/');
            // For "2/1/…", i1 is 1 and i2 is 3, so pixel text begins at index 4 and the width is
            // 2.
            int i2 = img.IndexOf('/', i1 + 1);
            //get width and height
            int width = int.Parse(img.Substring(0, i1));
            int height = int.Parse(img.Substring(i1 + 1, i2 - (i1 + 1)));
            //offset
            int offset = i2 + 1 + width * 6 * (height - 1);
            // Each pixel is six hex characters giving three bytes, so d3 holds one text row and
            // row holds its decoded bytes.
            char[] d3 = new char[width * 6];
            byte[] row = new byte[width * 3];
            //bitmap
            Bitmap result = new Bitmap(Size.Width, Size.Height, PixelFormat.Format24bppRgb);
            //draws bitmap
            Rectangle rect = new Rectangle(Point.Empty, Size);
            // The bitmap's dimensions come from the Size property, not from the parsed header.
            BitmapData bmp = result.LockBits(rect, ImageLockMode.WriteOnly, result.PixelFormat);
            long ptr = bmp.Scan0.ToInt64();
            for (int r = 0; r < height; r++)
            {
                //update
                img.CopyTo(offset, d3, 0, width * 6);
                // Moving back one text row each pass puts the text's final row into the bitmap's
                // first scan line.
                offset -= width * 6;
                for (int c = 0; c < width; c++)
                {
                    // The text gives red, green, blue pairs, but Format24bppRgb stores blue first
                    // in memory, so they are written in reverse.
                    row[c * 3 + 2] = ParsePixel(d3[c * 6 + 0], d3[c * 6 + 1]);
                    row[c * 3 + 1] = ParsePixel(d3[c * 6 + 2], d3[c * 6 + 3]);
                    row[c * 3 + 0] = ParsePixel(d3[c * 6 + 4], d3[c * 6 + 5]);
                }
                //copy
                Marshal.Copy(row, 0, new IntPtr(ptr), row.Length);
                // Stride is used because scan lines may be padded beyond width times three bytes.
                ptr += bmp.Stride;
            }
            result.UnlockBits(bmp); //unlocks
            return result;
        }

        //parses pixel
        private byte ParsePixel(char d1, char d2)
        {
            byte res;
            // Digits map directly and any other character is read as an uppercase letter, so
            // 'F','F' yields (15<<4)|15 = 255.
            if (d1 >= '0' && d1 <= '9') res = (byte)((d1 - '0') << 4);
            else res = (byte)(((d1 - 'A') + 10) << 4);
            if (d2 >= '0' && d2 <= '9') res |= (byte)(d2 - '0');
            else res |= (byte)((d2 - 'A') + 10);
            return res;
        }
    }
}
