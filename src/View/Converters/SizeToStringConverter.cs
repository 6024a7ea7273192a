using System;
using System.Globalization;
using System.Windows.Data;

namespace Alvario.Modules.DebugMode.View.Converters
{
	public class SizeToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				long num = System.Convert.ToInt64(value);
				// The thresholds are decimal but the divisors are binary. 1,500 gives 1.46, shown
				// as "1.5" KB. 1,000,000 gives 0.95, shown as "1.0" MB.
				if (num >= 1000000000)
				{
					uint num2 = 1073741824u;
					return string.Format("{0:n1} {1}", (double)num / (double)num2, Resources.DebugMode_Gb);
				}
				if (num >= 1000000)
				{
					uint num3 = 1048576u;
					return string.Format("{0:n1} {1}", (double)num / (double)num3, Resources.DebugMode_Mb);
				}
				if (num >= 1000)
				{
					uint num4 = 1024u;
					return string.Format("{0:n1} {1}", (double)num / (double)num4, Resources.DebugMode_Kb);
				}
				return string.Format("{0} {1}", num, Resources.DebugMode_Bytes);
			}
			catch
			{
				// Input that cannot convert to Int64 shows as empty text.
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way use only.
			throw new NotImplementedException();
		}
	}
}
