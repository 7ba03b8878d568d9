/*
 * Extension methods parse a TextBox's text into int, float, double or Complex, then check it
 * against an optional caller-supplied predicate. Each returns true on success; on a parse failure
 * or a rejected value it shows a message box, selects the box's text and returns false.
 */
using System;
using System.Windows.Forms;
using System.Numerics;

namespace Zentelix.WindowsApplication {


    public static class TextBoxToValue {


        /// <summary>
        /// A null Condition accepts any parsed value. If Condition rejects the value, str is shown
        /// and x still holds that value.
        /// </summary>
        public static bool ToInt( this TextBox tBox, out int x, Func<int, bool> Condition = null, string str = "" ) {
            if ( !int.TryParse( tBox.Text, out x ) )
                return ErrorMessage( tBox, "不正な文字列です。" );
            else if ( Condition == null || Condition( x ) )
                return true;
            else
                return ErrorMessage( tBox, str );
        }

        public static bool ToFloat( this TextBox tBox, out float x, Func<float, bool> Condition = null, string str = "" ) {
            if ( !float.TryParse( tBox.Text, out x ) )
                return ErrorMessage( tBox, "不正な文字列です。" );
            else if ( Condition == null || Condition( x ) )
                return true;
            else
                return ErrorMessage( tBox, str );
        }

        public static bool ToDouble( this TextBox tBox, out double x, Func<double, bool> Condition = null, string str = "" ) {
            if ( !double.TryParse( tBox.Text, out x ) )
                return ErrorMessage( tBox, "不正な文字列です。" );
            else if ( Condition == null || Condition( x ) )
                return true;
            else
                return ErrorMessage( tBox, str );
        }

        public static bool ToComplex( this TextBox tBox, out Complex x, Func<Complex, bool> Condition = null, string str = "" ) {

            x = 0;

            // Text is read as "real" or "real,imaginary": "1.5,2" gives 1.5+2i and "3" gives 3+0i.
            // Three or more parts are rejected.
            string[] c = tBox.Text.Split( ',' );

            if ( c.Length > 2 )
                return ErrorMessage( tBox, "不正な文字列です。" );
            else {
                double[] dd = new double[2];
                // The imaginary part stays zero when there is only one part.
                dd[1] = 0;
                for ( int i = 0; i < c.Length; i++ )
                    if ( !double.TryParse( c[i], out dd[i] ) )
                        return ErrorMessage( tBox, "不正な文字列です。" );

                x = new Complex( dd[0], dd[1] );

                if ( Condition == null || Condition( x ) )
                    return true;
                else
                    return ErrorMessage( tBox, str );

            }
        }

        /// <summary>
        /// Returns false so callers can return its result directly. Selecting all the text lets the
        /// user retype it at once.
        /// </summary>
        private static bool ErrorMessage( TextBox aTextBox, string msg = "不正な文字列です。" ) {
            MessageBox.Show( msg, "入力エラー!" );
            aTextBox.Select();
            aTextBox.SelectAll();
            return false;
        }

    }

}
