/*
 * Shows the update dialog modally, passing the first four command-line arguments in order.
 */
using System;

namespace LagMeter
{
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			new UpdateNews(args[0], args[1], args[2], args[3]).ShowDialog();
		}
	}
}
