/*
 * Extension methods that parse a TextBox's text into int, float, double or Complex and can check
 * the value with a caller's predicate. Any failure goes through ErrorMessage, which shows a
 * dialog, selects the box's text and returns false, so each parser can return its result directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Numerics;

namespace Zentelix
{
    namespace WindowsApplication
    {
        // メインメニューフォームのコントロール操作に便利なクラス拡張
        // 数値変換
        public static class TextBoxToValue
        {
            /// <summary>
            /// Returns true only when parsing succeeds and Condition is null or holds. If Condition
            /// fails, x still holds the parsed value, and str, empty by default, becomes the dialog
            /// text.
            /// </summary>
            public static bool ToInt(this TextBox tBox, out int x, Func<int, bool> Condition = null, string str = "")
            {
                if (!int.TryParse(tBox.Text, out x))
                {
                    return ErrorMessage(tBox, "不正な文字列です。");
                }

                if (Condition == null || Condition(x))
                {
                    return true;
                }

                return ErrorMessage(tBox, str);
            }
            public static bool ToFloat(this TextBox tBox, out float x, Func<float, bool> Condition = null, string str = "")
            {
                if (!float.TryParse(tBox.Text, out x))
                {
                    return ErrorMessage(tBox, "不正な文字列です。");
                }

                if (Condition == null || Condition(x))
                {
                    return true;
                }

                return ErrorMessage(tBox, str);
            }
            public static bool ToDouble(this TextBox tBox, out double x, Func<double, bool> Condition = null, string str = "")
            {
                if (!double.TryParse(tBox.Text, out x))
                {
                    return ErrorMessage(tBox, "不正な文字列です。");
                }

                if (Condition == null || Condition(x))
                {
                    return true;
                }

                return ErrorMessage(tBox, str);
            }
            public static bool ToComplex(this TextBox tBox, out Complex x, Func<Complex, bool> Condition = null, string str = "")
            {
                // The out value must be assigned on every return path, and it stays 0 if any part
                // fails to parse.
                x = 0.0;

                // ToDouble処理を複素数分つなげている
                var parts = tBox.Text.Split(',');
                // One part gives a real number and two give real and imaginary parts: "3" is 3+0i,
                // "3,4" is 3+4i, "3,4,5" is rejected, and empty text fails parsing.
                if (parts.Length > 2) { return ErrorMessage(tBox, "不正な文字列です。"); }

                double[] vv = new double[2];
                vv[1] = 0;

                for (int i = 0; i < parts.Length; ++i)
                {
                    if (!double.TryParse(parts[i], out vv[i])) { return ErrorMessage(tBox, "不正な文字列です。"); }
                }

                x = new Complex(vv[0], vv[1]);

                if (Condition == null || Condition(x))
                {
                    return true;
                }

                return ErrorMessage(tBox, str);
            }

            private static bool ErrorMessage(TextBox aTextBox, string msg = "不正な文字列です。")
            {
                MessageBox.Show(msg, "入力エラー!");
                // Focuses the box and highlights its text so the user can retype it.
                aTextBox.Select();
                aTextBox.SelectAll();

                return false;
            }
        }
    }
}
