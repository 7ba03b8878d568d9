/*
 * Checks the TextBox conversion extensions. A parsable value that meets its condition returns true
 * with the value and shows no message box. Bad text or a failed condition returns false, shows one
 * box captioned "入力エラー!" and selects the whole text.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Windows.Forms;
using Xunit;
using Zentelix.WindowsApplication;

namespace Zentelix
{
    namespace Tests
    {
        public class TextBoxToValueTests
        {
            [Fact]
            public void GoodTextGivesTheValue()
            {
                int i = 0; float f = 0; double d = 0; Complex c = 0, re = 0;

                Assert.Empty(MessageBoxes.CaptionsShownBy(() =>
                {
                    Assert.True(new TextBox { Text = "42" }.ToInt(out i, v => v > 0, "正の数"));
                    Assert.True(new TextBox { Text = "1.5" }.ToFloat(out f));
                    Assert.True(new TextBox { Text = "-2.25" }.ToDouble(out d));
                    // A comma splits the real and imaginary parts, so "3,-4" gives 3−4i, while a
                    // lone number such as "7" gives a zero imaginary part.
                    Assert.True(new TextBox { Text = "3,-4" }.ToComplex(out c, v => v.Real > 0));
                    Assert.True(new TextBox { Text = "7" }.ToComplex(out re));
                }));

                Assert.Equal(42, i);
                Assert.Equal(1.5f, f);
                Assert.Equal(-2.25, d);
                Assert.Equal(new Complex(3, -4), c);
                Assert.Equal(new Complex(7, 0), re);
            }

            public static IEnumerable<object[]> Failures()
            {
                // Covers unparsable text, empty text, a failed condition for each type, three
                // comma parts, an empty imaginary part after the comma and a failed condition on
                // the imaginary part.
                yield return new object[] { "abc", (Func<TextBox, bool>)(b => b.ToInt(out _)) };
                yield return new object[] { "", (Func<TextBox, bool>)(b => b.ToFloat(out _)) };
                yield return new object[] { "5", (Func<TextBox, bool>)(b => b.ToInt(out _, v => v > 10, "10より大きい数")) };
                yield return new object[] { "0.5", (Func<TextBox, bool>)(b => b.ToFloat(out _, v => v > 1, "1より大きい数")) };
                yield return new object[] { "1e", (Func<TextBox, bool>)(b => b.ToDouble(out _)) };
                yield return new object[] { "1,2,3", (Func<TextBox, bool>)(b => b.ToComplex(out _)) };
                yield return new object[] { "1,", (Func<TextBox, bool>)(b => b.ToComplex(out _)) };
                yield return new object[] { "1,2", (Func<TextBox, bool>)(b => b.ToComplex(out _, v => v.Imaginary < 0, "虚部は負")) };
            }

            [Theory]
            [MemberData(nameof(Failures))]
            public void BadTextOrAFailedConditionShowsTheErrorAndSelectsTheText(string text, Func<TextBox, bool> convert)
            {
                var box = new TextBox { Text = text };
                bool ok = true;

                Assert.Equal(new[] { "入力エラー!" }, MessageBoxes.CaptionsShownBy(() => ok = convert(box)));

                Assert.False(ok);
                // The selection starts at 0 and spans the full text, so for the empty case both
                // values are 0.
                Assert.Equal(0, box.SelectionStart);
                Assert.Equal(text.Length, box.SelectionLength);
            }
        }
    }
}
