/*
 * Creates one shared IAppUtility on the first read of Instance and returns it afterwards; it is
 * always the Android implementation.
 */
using UnityEngine;

namespace Fenralia.Hall.Utilities
{
	public class AppUtility
	{
		private static IAppUtility mInstance;

		public static IAppUtility Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new Fenralia.Hall.Utilities.AppImplements.AndroidImplement();
				}
				return mInstance;
			}
		}
	}


}
