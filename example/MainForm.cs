/*
 * Builds a window with three text boxes and a button, and each click runs Analyze. Analyze parses
 * f0, a formant pair and the FFT size, and feeds n samples from a Rosenberg source through a
 * Resonator and then a Radiator. It applies a Hanning window, runs FftReal and shows the frequency
 * of the largest bin. The synthesis objects are created anew on every click, so no filter state
 * carries over between analyses.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;
using Zentelix.FFT;
using Zentelix.WindowsApplication;

namespace Zentelix
{
    namespace Example
    {
        // Rosenberg → Resonator → Radiator, a Hanning window and FftReal: shows the strongest bin in Hz.
        public class MainForm : Form
        {
            /// <summary>
            /// Sample rate shared by the source, the resonator and the conversion from bin to Hz.
            /// </summary>
            const float Fs = 8000;

            readonly TextBox f0Box_ = new TextBox { Text = "120" };
            readonly TextBox formantBox_ = new TextBox { Text = "700,130" };
            readonly TextBox pointsBox_ = new TextBox { Text = "512" };
            readonly Label result_ = new Label { AutoSize = true };

            public MainForm()
            {
                Text = "Zentelix";
                var button = new Button { Text = "分析" };
                button.Click += (sender, e) => Analyze();

                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
                panel.Controls.AddRange(new Control[]
                {
                    new Label { Text = "f0 [Hz]", AutoSize = true }, f0Box_,
                    new Label { Text = "フォルマント fr,bw [Hz]", AutoSize = true }, formantBox_,
                    new Label { Text = "FFT点数", AutoSize = true }, pointsBox_,
                    button, result_
                });
                Controls.Add(panel);
            }

            private void Analyze()
            {
                result_.Text = "";
                if (!f0Box_.ToFloat(out float f0, v => v > 0, "f0は正の数です。")) { return; }
                // The box holds "fr,bw": the real part becomes the resonance frequency and the
                // imaginary part the bandwidth, and both must be positive.
                if (!formantBox_.ToComplex(out Complex formant, v => v.Real > 0 && v.Imaginary > 0, "fr,bwは共に正の数です。")) { return; }
                if (!pointsBox_.ToInt(out int n, v => v >= 2, "FFT点数は2以上です。")) { return; }

                var source = new Rosenberg(f0, Fs, 1);
                var resonator = new Resonator((float)formant.Real, (float)formant.Imaginary, Fs);
                var radiator = new Radiator();
                var x = new double[n];
                for (int i = 0; i < n; ++i) { x[i] = radiator.Execute(resonator.Execute(source.Execute())); }

                // x is both input and output, so the frame is weighted in place.
                new Window(n, Window.Type.Hanning).Execute(x, x);
                var y = new Complex[n / 2 + 1];
                new FftReal(n).Execute(x, y);

                // Searches bins 1 to n/2 and skips the DC bin, with ties going to the lowest bin.
                // Example: n = 512 gives a bin spacing of 8000/512 = 15.625 Hz, so bin 9 shows
                // 140.625 Hz.
                int peak = Enumerable.Range(1, n / 2).OrderByDescending(k => y[k].Magnitude).First();
                result_.Text = $"ピーク: {peak * Fs / n} Hz";
            }

            [STAThread]
            static void Main()
            {
                Application.EnableVisualStyles();
                Application.Run(new MainForm());
            }
        }
    }
}
