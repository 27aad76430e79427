/*
 * Three-component value that is parsed from and written back to comma-separated text such as
 * `x,y,z`, with the player's double conversions.
 */
using System;

namespace JallaLin {
    internal struct Vect3 {
        public Vect3(double x, double y, double z) {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Reads the first three comma-separated sections; extra sections are ignored and fewer
        /// than three throw IndexOutOfRangeException.
        /// </summary>
        public Vect3(string str) {
            string[] sections = str.Split(',');
            X = Priberix3DPlayer.StringToDouble(sections[0]);
            Y = Priberix3DPlayer.StringToDouble(sections[1]);
            Z = Priberix3DPlayer.StringToDouble(sections[2]);
        }

        public double X;
        public double Y;
        public double Z;

        public override string ToString() {
            return Priberix3DPlayer.DoubleToString(X) + "," + Priberix3DPlayer.DoubleToString(Y) + "," + Priberix3DPlayer.DoubleToString(Z);
        }
    }
}
