using System.Globalization;

/// <summary>
/// Formatting helpers.
/// </summary>
public class CommonFunction {

	/// <summary>
	/// The whole part of the number with a dot between thousands: 1234567 gives "1.234.567".
	/// </summary>
	public static string getNumberDot (double number) {
		long whole = (long)number;
		return whole.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
	}
}
