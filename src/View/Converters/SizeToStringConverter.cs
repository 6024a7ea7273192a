/*
 * Turns a byte count into a localized size label for WPF bindings, choosing GB, MB, KB or bytes;
 * converting back isn't supported.
 */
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
				long size = System.Convert.ToInt64(value);
				// The thresholds are decimal but the divisors are binary. For example, 1,500,000
				// passes the MB test and shows 1500000 / 1048576 ≈ 1.4 MB.
				if (size >= 1000000000)
				{
					return string.Format("{0:n1} {1}", (double)size / 1073741824, Resources.DebugMode_Gb);
				}
				if (size >= 1000000)
				{
					return string.Format("{0:n1} {1}", (double)size / 1048576, Resources.DebugMode_Mb);
				}
				if (size >= 1000)
				{
					return string.Format("{0:n1} {1}", (double)size / 1024, Resources.DebugMode_Kb);
				}
				return string.Format("{0} {1}", size, Resources.DebugMode_Bytes);
			}
			catch
			{
				// Any value that Convert.ToInt64 can't turn into a long shows as an empty string
				// instead of failing the binding.
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
