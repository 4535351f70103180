/*
 * Non-generic IComparer implementations that order boxed values as integers or as dates,
 * converting each argument with Convert before comparing.
 */
using System;
using System.Collections;

namespace DranoNo.Extensions.Editors
{
	internal class IntComparer : IComparer
	{
		public IntComparer()
		{
		}

		public int Compare(Object x, Object y)
		{
			// Conversion throws on values that cannot become an Int32, so a non-numeric item
			// aborts the whole sort; a null converts to zero.
			int a = Convert.ToInt32(x);
			int b = Convert.ToInt32(y);
			if( a == b ) {return 0;}
			if( a > b ) {return 1;}
			else {return -1;}
		}
	}
	internal class DateComparer : IComparer
	{
		public DateComparer()
		{
		}

		public int Compare(Object x, Object y)
		{
			DateTime a = Convert.ToDateTime(x);
			DateTime b = Convert.ToDateTime(y);
			if( a == b ) {return 0;}
			if( a > b ) {return 1;}
			else {return -1;}
		}
	}
}
