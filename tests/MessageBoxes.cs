using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Tests that close message boxes must not see each other's boxes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zentelix
{
    namespace Tests
    {
        // MessageBox.Show is modal: a timer ticking inside its loop closes each box it finds.
        static class MessageBoxes
        {
            public static List<string> CaptionsShownBy(Action action)
            {
                var captions = new List<string>();
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                        {
                            captions.Add(form.Text);
                            form.Close();
                        }
                    };
                    timer.Start();
                    action();
                }
                return captions;
            }
        }
    }
}
