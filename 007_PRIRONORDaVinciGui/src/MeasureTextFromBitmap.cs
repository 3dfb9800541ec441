/*
 * Measures how wide strings render in a fixed Segoe UI font, using a one-pixel bitmap only to
 * obtain a Graphics object for measuring. The constructor creates the bitmap, graphics and font
 * once, CalculateMaxTextWidth reuses them on every call, and Dispose releases all three.
 */
using System;
using System.Drawing;

namespace PRIRONOR.DaVinci.Gui
{
      internal class MeasureTextFromBitmap : ICalculateMaxTextWidth, IDisposable
      {
            private const string FontFamily = "Segoe UI";
            private const float FontSize = 25;
            private const float TypographyDpi = 72;

            private Font _font;
            private Bitmap _bitmap;
            private Graphics _graphics;

            public MeasureTextFromBitmap()
            {
                  _bitmap = new Bitmap(1, 1);
                  _graphics = Graphics.FromImage(_bitmap);

                  // 25[m] Typography Point to Windows
                  float _WndowsFontSize = 25 * 72f / _graphics.DpiX;
                  // For example, at a DpiX of 96, 25 * 72 / 96 gives an 18.75-point font.
                  _font = new Font(FontFamily, _WndowsFontSize);
            }

            public float CalculateMaxTextWidth(string[] items)
            {
                  // Starts at zero, so an empty array returns 0.
                  float width = 0;
                  SizeF Size;

                  foreach (string item in items)
                  {
                        Size = _graphics.MeasureString(item, _font);

                        // Keeps only the largest measured width.
                        if (width < Size.Width)
                        {
                              width = Size.Width;
                        }
                  }

                  return width;
            }

            public void Dispose()
            {
                  Dispose(true);

                  GC.SuppressFinalize(this);
            }

            /// <summary>
            /// When disposing is true, frees the font, bitmap and graphics and clears their fields;
            /// when false, it does nothing.
            /// </summary>
            private void Dispose(bool disposing)
            {
                  if (disposing)
                  {
                        _font.Dispose();
                        _font = null;

                        _bitmap.Dispose();
                        _bitmap = null;

                        _graphics.Dispose();
                        _graphics = null;
                  }
            }
      }
}
