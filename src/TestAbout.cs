using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Ironring.Management.MMC;

namespace DALTELIX.IDManager
{
	/// <summary>
	/// AboutSnapin ties this about information to TestSnapin; the images are named as embedded
	/// resources.
	/// </summary>
	[Guid("9EB22A4F-E79A-4AB0-AE12-2177C11237F8"),AboutSnapin(typeof(TestSnapin))]
	public class TestAbout : About 
	{
		public TestAbout()
		{
            Description = "HM3 IDManager Service Management";

			// Icon to be used by the main snapin, you can also you
			// embedded resource syntax 
			MainIconName = @"MMC.IDManager.images.MainDocs.ico";
			// Names follow the embedded resource pattern of default namespace, folder and file.
			SmallOpenImageName = @"MMC.IDManager.images.Open.ico";
			SmallClosedImageName = @"MMC.IDManager.images.Closed.ico";
			LargeImageName = @"MMC.IDManager.images.MainDocs.ico";
		}
	}
}
