using System;

namespace ADL
{
	/// <summary>
	/// Argument checks shared by the library.
	/// </summary>
	public static class Assert
	{
		public static void ArgumentIsNotNull(object value, string name)
		{
			if (value == null)
			{
				throw new ArgumentNullException(name);
			}
		}
	}
}
