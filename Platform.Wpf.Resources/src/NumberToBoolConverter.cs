/*
 * WPF binding converter that maps a boxed double or decimal to true when it is above zero and to
 * false when it is zero or negative; null, NaN and every other type, such as int, give null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Platform.Wpf.Resources
{
    public class NumberToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return null;
                case double db:
                    {
                        if (db > 0)
                        {
                            return true;
                        }

                        // Reached only when db > 0 failed. NaN fails this test too, so it falls
                        // through to the break and the method returns null, while 0.0 and -3.5
                        // return false.
                        if (db <= 0)
                        {
                            return false;
                        }

                        break;
                    }

                case decimal de:
                    {
                        if (de > 0)
                        {
                            return true;
                        }
                        if (de <= 0)
                        {
                            return false;
                        }

                        break;
                    }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new NotImplementedException();
        }
    }
}
