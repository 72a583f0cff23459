/*
 * Opens the tagsag window for the first command-line argument, which must be given.
 */
using System;
using System.Windows.Forms;

namespace VALNODEX
{
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new tagsag(args[0]));
		}
	}
}
