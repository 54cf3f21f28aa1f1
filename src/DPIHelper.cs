/*
 * Reads the screen's horizontal and vertical DPI through GDI and converts pixel values against a
 * 96 DPI baseline. A lazily created singleton, guarded by double-checked locking, runs the query
 * in its constructor through Init, and each public method calls Init again before using the stored
 * values.
 */
using System;
using System.Runtime.InteropServices;

namespace Ixtelin.UpdateNInstallManagerUI
{
    public sealed class DPIHelper
    {
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Well-known GetDeviceCaps indices for logical pixels per inch along the width and the
        /// height of the device.
        /// </summary>
        static readonly int LOGPIXELSX = 88;
        static readonly int LOGPIXELSY = 90;

        private static volatile DPIHelper m_instance;
        private static object m_lock = new Object();

        public static DPIHelper Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_lock)
                    {
                        if (m_instance == null)
                            m_instance = new DPIHelper();
                    }
                }
                return m_instance;
            }
        }

        private int m_dpix;
        private int m_dpiy;

        private int DEFAULT_DPI = 96;

        private bool m_init;

        private DPIHelper()
        {
            Init();
        }

        private void Init()
        {
            if (!m_init)
            {
                // A null window handle gets the device context of the whole screen, which is
                // released straight after the two reads.
                var hdc = GetDC(IntPtr.Zero);
                m_dpix = GetDeviceCaps(hdc, LOGPIXELSX);
                m_dpiy = GetDeviceCaps(hdc, LOGPIXELSY);

                ReleaseDC(IntPtr.Zero, hdc);
            }
        }

        /// <summary>
        /// Divides number by numerator/denominator rather than multiplying, e.g. MulDiv(150, 144,
        /// 96) is 150 / 1.5 = 100.
        /// </summary>
        public static double MulDiv(int number, int numerator, int denominator)
        {
            var ratio = (double)numerator / denominator;

            return number / ratio;
        }

        public double ScaleX(int x)
        {
            Init();
            return MulDiv(x, m_dpix, DEFAULT_DPI);
        }

        public double ScaleY(int y)
        {
            Init();
            return MulDiv(y, m_dpiy, DEFAULT_DPI);
        }

        public bool IsDefaultDPI()
        {
            Init();
            // Only the horizontal DPI is compared.
            return m_dpix == DEFAULT_DPI;
        }
    }
}
