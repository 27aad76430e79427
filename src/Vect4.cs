/*
 * Four-component value that is parsed from and written back to comma-separated `x,y,z,a` text,
 * with each number passed through the player's string and double conversions.
 */
using System;

namespace JallaLin {
    internal struct Vect4 {
        public Vect4(double x, double y, double z, double a) {
            X = x;
            Y = y;
            Z = z;
            A = a;
        }

        /// <summary>
        /// Reads the first four sections in order X, Y, Z, A; fewer than four throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Vect4(string str) {
            string[] sections = str.Split(',');
            X = Priberix3DPlayer.StringToDouble(sections[0]);
            Y = Priberix3DPlayer.StringToDouble(sections[1]);
            Z = Priberix3DPlayer.StringToDouble(sections[2]);
            A = Priberix3DPlayer.StringToDouble(sections[3]);
        }

        public double X, Y, Z, A;

        public override string ToString() {
            return
                Priberix3DPlayer.DoubleToString(X) + "," +
                Priberix3DPlayer.DoubleToString(Y) + "," +
                Priberix3DPlayer.DoubleToString(Z) + "," +
                Priberix3DPlayer.DoubleToString(A);
        }
    }
}
