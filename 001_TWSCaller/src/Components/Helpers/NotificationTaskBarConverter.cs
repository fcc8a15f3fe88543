/*
 * Renders a numeric badge as an image: a green disc with the value written on it in white. A value
 * whose text is "0" gives null, so no badge is shown. Integers from 10 to 99 get a smaller font
 * and a shifted text position so two digits fit inside the disc. Integers of 100 or more show "+".
 * Values that are not ints keep the default layout and show their own text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;


namespace TWS_Caller.Components.Helpers
{
    public class NotificationTaskBarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.ToString() == "0") return null;
            var v1 = new DrawingVisual();
            using (var drawingContext = v1.RenderOpen())
            {
                // l and t are the text's top-left offset from the disc centre at (0,0), and size
                // is the font size. These defaults suit a single digit.
                var l = -7;
                var t = -22;
                var size = 32;
                var text = string.Format("{0}", value);
                if (value is int)
                {
                    var nt = (int)value;
                    if (nt > 9 && nt < 100)
                    {
                        l = -13;
                        t = -18;
                        size = 26;
                    }
                    if (nt >= 100)
                    {
                        text = "+";
                    }
                }
                // The disc has radius 20 around the origin, so the text offsets above are relative
                // to its centre.
                drawingContext.DrawEllipse(Brushes.Green, new Pen(Brushes.Green, 1), new Point(0d, 0d), 20d, 20d);
                drawingContext.DrawText(new FormattedText(text,
                CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), size, Brushes.WhiteSmoke, 96.0),
            new Point(l, t));
            }
            return new DrawingImage(v1.Drawing);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
