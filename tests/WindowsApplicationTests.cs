/*
 * Repeats the conversion checks against the copy in the assembly bound to the
 * ZentelixWindowsApplication alias, so both copies must parse, check conditions and report errors
 * alike.
 */
extern alias ZentelixWindowsApplication;

using System.Numerics;
using System.Windows.Forms;
using ZentelixWindowsApplication::Zentelix.WindowsApplication;
using Xunit;

namespace Zentelix
{
    namespace Tests
    {
        // The copy of TextBoxToValue in ZentelixWindowsApplication.dll.
        public class WindowsApplicationTextBoxToValueTests
        {
            [Fact]
            public void GoodTextGivesTheValue()
            {
                int i = 0; float f = 0; double d = 0; Complex c = 0;

                Assert.Empty(MessageBoxes.CaptionsShownBy(() =>
                {
                    Assert.True(new TextBox { Text = "42" }.ToInt(out i, v => v > 0, "正の数"));
                    Assert.True(new TextBox { Text = "1.5" }.ToFloat(out f));
                    Assert.True(new TextBox { Text = "-2.25" }.ToDouble(out d));
                    Assert.True(new TextBox { Text = "7" }.ToComplex(out c));
                }));

                // Boxed values compare by type as well as value, so f must stay a float and d a
                // double.
                Assert.Equal(new object[] { 42, 1.5f, -2.25, new Complex(7, 0) }, new object[] { i, f, d, c });
            }

            [Fact]
            public void BadTextOrAFailedConditionShowsTheErrorAndSelectsTheText()
            {
                var boxes = new[] { new TextBox { Text = "abc" }, new TextBox { Text = "5" }, new TextBox { Text = "1,2,3" } };
                var results = new bool[3];

                // Each of the three failing calls shows one box, in call order.
                Assert.Equal(new[] { "入力エラー!", "入力エラー!", "入力エラー!" }, MessageBoxes.CaptionsShownBy(() =>
                {
                    results[0] = boxes[0].ToInt(out _);
                    results[1] = boxes[1].ToInt(out _, v => v > 10, "10より大きい数");
                    results[2] = boxes[2].ToComplex(out _);
                }));

                Assert.Equal(new[] { false, false, false }, results);
                // Each failed box keeps its full text selected.
                Assert.All(boxes, b => Assert.Equal(b.Text.Length, b.SelectionLength));
            }
        }
    }
}
