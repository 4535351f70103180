/*
 * Builds one recent-files entry as a dock container. It holds a pin button docked right and a text
 * button that fills the remaining width. The pin button is added first, so it sits at SubItems[0],
 * which the Pinned setter relies on when it swaps the image.
 */
using System;
using System.Drawing;
using DevComponents.DotNetBar;

namespace DranoNoUI {
	public class MruEntryItem : ItemDockContainer {
		#region -- Private Fields --
		private bool mPinned = false;
		#endregion

		#region -- Public Methods --
		public String Name {
			get;
			set;
		}
		public String FullPath {
			get;
			set;
		}
		public bool Pinned {
			get { return mPinned; }
			// Changing Pinned also swaps the pin icon, so the field and the image stay in step.
			set {
				mPinned = value;
				(SubItems[0] as ButtonItem).Image = value ? Resource1.Pinned : Resource1.Unpinned;
			}
		}
		public int Position {
			get;
			set;
		}
		#endregion
		#region -- Constructor --
		public MruEntryItem(String name, string path, bool pinned, bool doc, int pos, EventHandler pinEvent, EventHandler clickEvent) {
			Name = name;
			FullPath = path;
			// The constructor sets the field rather than the property, because SubItems is still
			// empty here and the setter would fail at SubItems[0].
			mPinned = pinned;
			Position = pos;
			// The last item added fills the leftover space, so the text button must be added after
			// the pin button.
			LastChildFill = true;
			ButtonItem pinBtn = new ButtonItem();
			pinBtn.Click += pinEvent;
			pinBtn.ImagePaddingHorizontal = 6;
			pinBtn.Image = pinned ? Resource1.Pinned : Resource1.Unpinned;
			SubItems.Add(pinBtn);
			SetDock(pinBtn, eItemDock.Right);
			ButtonItem btnItem = new ButtonItem();
			btnItem.ForeColor = Color.Black;
			btnItem.ButtonStyle = eButtonStyle.ImageAndText;
			btnItem.ImagePosition = eImagePosition.Left;
			// The markup shows two lines: the name, then the full path in gray.
			btnItem.Text = String.Format("{0}<br/><font color=\"Gray\">{1}</font>", Name, FullPath);
			btnItem.Click += clickEvent.Invoke;
			btnItem.Image = doc ? Resource1.Document : Resource1.OpenExistingPlace;
			SubItems.Add(btnItem);
		}
		#endregion
	}
}
