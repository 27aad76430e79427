/*
 * Wraps a themed text box so that text can be set in code without notifying TextChanged
 * subscribers. Every handler added through TextChanged is recorded, so QuietText can detach all of
 * them, assign Text, and reattach them. Dropped Script items set the text to their name. Gaining
 * and losing focus brackets a Tracker Begin/End pair.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace JallaLin.UI
{
	internal class TextBox : RadTextBox
	{
		/// <summary>
		/// The handlers added through the new TextChanged event, kept so QuietText can detach and
		/// reattach exactly those.
		/// </summary>
		private readonly List<EventHandler> handlers;

		public TextBox()
		{
			handlers = new List<EventHandler>(1);
			
			Enter += event_Enter;
			Leave += event_Leave;
			KeyDown += event_KeyDown;
            DragOver += new DragEventHandler(event_DragOver);
            DragDrop += new DragEventHandler(TextBox_DragDrop);

			ThemeName = "Priberix";
		}

        void event_DragOver(object sender, DragEventArgs args)
        {
            if (args.Data.GetDataPresent(typeof(DropData)))
            {
                DropData data = args.Data.GetData(typeof(DropData)) as DropData;
                // Only Script payloads get the Link effect. Any other DropData content is refused
                // with None.
                if (data.Data is Script)
                    args.Effect = DragDropEffects.Link;
                else
                    args.Effect = DragDropEffects.None;
            }
        }

        void TextBox_DragDrop(object sender, DragEventArgs args)
        {
            DropData data = args.Data.GetData(typeof(DropData)) as DropData;
            // The text is written through QuietText, so subscribed TextChanged handlers do not
            // fire for a drop.
            if (data.Data is Script)
                QuietText = ((Script)data.Data).Name;
            else
                QuietText = data.Data.ToString();
        }

		/// <summary>
		/// This text can be used to set Text from user
		/// without raising TextChanged event
		/// </summary>
		public string QuietText
		{
			get { return Text; }
			set
			{
				foreach (var handler in handlers)
				{
					base.TextChanged -= handler;
				}
				// Text is assigned while the recorded handlers are detached, so none of them fire.
				// They are then re-added in their original order.
				Text = value;
				foreach (var handler in handlers)
				{
					base.TextChanged += handler;
				}
			}
		}

		public override string ThemeClassName
		{
			get { return typeof(RadTextBox).FullName; }
		}

		public new event EventHandler TextChanged
		{
			add
			{
				handlers.Add(value);
				base.TextChanged += value;
			}
			remove
			{
				handlers.Remove(value);
				base.TextChanged -= value;
			}
		}

		void event_Enter(object sender, EventArgs args)
		{
			Tracker.Instance.Begin();
		}

		void event_Leave(object sender, EventArgs args)
		{
			Tracker.Instance.End();
		}

		void event_KeyDown(object sender, KeyEventArgs args)
		{
			// Enter closes the current Tracker span and opens a new one while focus stays in the
			// box.
			if (args.KeyData == System.Windows.Forms.Keys.Enter)
			{  
				Tracker.Instance.End();
				Tracker.Instance.Begin();
			}
		}
	}
}
