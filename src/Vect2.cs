/*
 * Two-component value that is parsed from and written as comma-separated text using the player's
 * double conversions.
 */
using System;

namespace JallaLin {
    internal struct Vect2 {
        public Vect2(double x, double y) {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Extra sections are ignored; with fewer than two, indexing throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Vect2(string str) {
            string[] sections = str.Split(',');
            X = Priberix3DPlayer.StringToDouble(sections[0]);
            Y = Priberix3DPlayer.StringToDouble(sections[1]);
        }

        public double X;
        public double Y;

        public override string ToString() {
            return Priberix3DPlayer.DoubleToString(X) + "," + Priberix3DPlayer.DoubleToString(Y);
        }
    }
}
