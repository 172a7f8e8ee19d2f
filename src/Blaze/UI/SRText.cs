/*
 * Text that raises LayoutDirty after it marks its layout dirty, so other code can react.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI
{
	[AddComponentMenu ("SRF/UI/SRText")]
	public class SRText : Text
	{
		public event Action<SRText> LayoutDirty;

		public override void SetLayoutDirty ()
		{
			base.SetLayoutDirty ();
			if (LayoutDirty != null)
				LayoutDirty (this);
		}
	}
}
